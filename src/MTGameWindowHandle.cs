/*
 * Drives the in-game window of a level-based puzzle game: it shows a level's goals, keeps the
 * score banner and item counters current, and shows the win, fail, quit and hint panels.
 * InitWindow has to run twice. The first call, while WindowNeedTran is empty, only caches
 * transforms and each panel's resting position. Later calls show or hide the window for a level.
 * Button presses go through OnHandleUIObject, and the name of the last pressed button is kept so
 * that OnHandleAnimFinish can pick the next step when a panel's animation ends. A win plays the
 * complete banner, then its animation end shows the result panel, while a loss goes straight to
 * the fail panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MTProtocol;

public class MTGameWindowHandle : MTUIWindowRoot
{
    /// <summary>
    /// Set in Awake to the most recently woken component, so other code reaches the window through
    /// it.
    /// </summary>
    public static MTGameWindowHandle Instance = null;
	
	/// <summary>
	/// Resting local positions of the animated panels, captured once in InitWindow and restored by
	/// ResetGroupTranLPos, because the panel animations leave them moved.
	/// </summary>
	Vector3 mResultGroupPos;
	Vector3 mQuitGroupPos;
	Vector3 mMissionGroupPos;
	Vector3 mFailGroupPos;
	Vector3 mNoMoreGroupPos;
	Vector3 mHeroModeGroupPos;
	Vector3 mGoalGroupPos;
	Vector3 mCompleteGroupPos;
	Vector3 mHintGroupPos;
	
	Vector3 mTopGroupPos;
	Vector3 mBottomGroupPos;
	
	/// <summary>
	/// Screenshot file name; OpenShareWin and RemoveScreenshotFile join it to
	/// CProtocol.m_response_directory to get the path they check.
	/// </summary>
	string mScreenShotName = "jietu.JPG";
	
	string mRightSp = "right";
	string mWrongSp = "bad";
	string mStarLightSp = "star";
	string mStarDarkSp = "huisestar";
	
	/// <summary>
	/// Name of the most recent button pressed; OnHandleAnimFinish reads it to tell apart a close
	/// from a start on the same panel, then clears it.
	/// </summary>
	string mLastPressButton = string.Empty;
	
	string mWinInAnim = "win_get_in";
	string mWinOutAnim = "win_get_out";
	
	string mBannerAnim = "banner_in_out";
	
	/// <summary>
	/// Current level number, set from InitWindow's status argument and advanced by the next button;
	/// it indexes backgrounds, goals, map places and analytics.
	/// </summary>
	public int mCurLevel = 1;
	
	/// <summary>
	/// Counts finished games since the last interstitial ad was shown.
	/// </summary>
	int showInterAdInteralTime = 0;
	
	/// <summary>
	/// Missions kept from a win so ShowComplete can use them once the complete banner animation
	/// ends.
	/// </summary>
	List<Mission> mMissionList = new List<Mission>();
	
	public MTGameWindowHandle() {
	}
	
	/// <summary>
	/// Names of the child transforms that GetAllTrans caches into WindowNeedTran; GetTrans lookups
	/// elsewhere depend on these names being present.
	/// </summary>
	static string[] needAddWidgetObj = {
		"top_group",
		"bottom_group",
		"banner_group",
		
		"complete_group",
		"failed_group",
		"mission_group",
		"result_group",
		"quit_group",
		"nomove_group",
		"heromode_group",
		"goal_group",
		"moves_group",
		
		"pause_button",
		"hint_group",
		
		"coin_button",
		"hammer_button",
		
		"moves_button",
	
		"hammer",
		"kettle_button",
		"kettle",
		"magic_button",
		"magic",
		"rocket_button",
		"rocket",
		"prop_group",
		"game_background",
	};
	
	// Use this for initialization
	void Awake()
	{
		// Overwritten by each instance that wakes, so only the latest one is reachable through
		// Instance.
		Instance = this;
	}
	
    /// <summary>
    /// 初始化UI界面
    /// </summary>
    public override void InitWindow(bool show_window = true, int status = 0)
    {
		// First call: the cache is empty, so this branch fills it and records resting positions
		// and returns without showing or hiding anything; every later call skips to the show/hide
		// branch.
		if (WindowNeedTran.Count == 0) {
		
			GetAllTrans(needAddWidgetObj, ref WindowNeedTran);
			
			mResultGroupPos = GetTrans("result_group").localPosition;
			mQuitGroupPos = GetTrans("quit_group").localPosition;
			mMissionGroupPos = GetTrans("mission_group").localPosition;
			mFailGroupPos = GetTrans("failed_group").localPosition;
			mNoMoreGroupPos = GetTrans("nomove_group").localPosition;
			mHeroModeGroupPos = GetTrans("heromode_group").localPosition;
			mGoalGroupPos = GetTrans("goal_group").localPosition;
			mCompleteGroupPos = GetTrans("complete_group").localPosition;
			mHintGroupPos = GetTrans("hint_group").localPosition;
			
			mTopGroupPos = GetTrans("top_group").localPosition;
			mBottomGroupPos = GetTrans("bottom_group").localPosition;
			return;
		}
		
		// Hiding sets the game state to GameOver before deactivating the window root.
		if (!show_window) {
			GamePlay.Instance.currentState = GameState.GameOver;
			NGUITools.SetActive(mCurTran, false);
		} else if(show_window == true) {
			// For a show call, status carries the level number to display.
			mCurLevel = status;
			ChangeLocalBackground(mCurLevel);
			
			// Panels are put back to their cached positions before anything animates, so the
			// previous level's leftover offsets don't carry over.
			ResetGroupTranLPos();

			GamePlay.Instance.currentLevel = mCurLevel;
			admob.ShowBannerAd();
			
			NGUITools.SetActive(mCurTran, true);
			ShowGoals();
			
			// Cancelling first keeps repeated show calls from stacking several 0.3 s refresh
			// loops.
			CancelInvoke("UpdateBottomValue");
			InvokeRepeating("UpdateBottomValue", 0.3f, 0.3f);
		}
	}
	
	public override void OnHandleUIObject(GameObject obj)
    {
		// Recorded before anything else so that any animation finishing afterward sees this press.
		mLastPressButton = obj.name;
		
		base.OnHandleUIObject(obj);
		// The moves button gets its own sound; every other press plays the normal click.
		if (obj.name == "moves_button")
			MTMusicControl.PlayClickSound(Enum_Music.add_5moves);
		else
			MTMusicControl.PlayClickSound(Enum_Music.a_normal_click);
		
		switch(obj.name)
		{
		case "failed_close_button":
			InitWindow(false, 0);
			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
			break;
		case "complete_close_button":
			InitWindow(false, 0);
			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
			break;
			
			
		case "share_button":
		case "share_iphone_button":
			CUmeng.SendEvt(UmengEvent.share);
			Share(mCurLevel);
			break;
		case "mission_close_button":
			InitWindow(false, 0);
			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
			break;
		// Starting, retrying from fail and retrying from result all follow the same order: restart
		// the level in GamePlay, reset panel positions, slide in the top and bottom banners, then
		// play the goal banner.
		case "mission_start_button":
			GamePlay.Instance.StartLevel(mCurLevel);
			ResetGroupTranLPos();
			
			TopBannerMoveIn();
			ShowGoalBanner();
			break;
		case "failed_again_button":
			GamePlay.Instance.StartLevel(mCurLevel);
			
			ResetGroupTranLPos();
			TopBannerMoveIn();
			ShowGoalBanner();
			break;
		
		case "pause_button":
			GetTrans("quit_group").animation.Play(mWinInAnim);
			break;
		case "quit_ok_button":
			InitWindow(false, 0);
			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
			break;
		case "quit_cancel_button":
			GetTrans("quit_group").animation.Play(mWinOutAnim);;
			break;
		
		case "result_again_button":
			GamePlay.Instance.StartLevel(mCurLevel);
			
			ResetGroupTranLPos();
			TopBannerMoveIn();
			ShowGoalBanner();
			break;
		
		case "result_next_button":
			// Level 100 is the last one: next does nothing there, and the level is not advanced.
			if (mCurLevel == 100)
				return;
			mCurLevel++;
			ChangeLocalBackground(mCurLevel);
			GamePlay.Instance.StartLevel(mCurLevel);
			
			ResetGroupTranLPos();
			TopBannerMoveIn();
			ShowGoalBanner();
			break;
		
		case "result_close_button":
			InitWindow(false, 0);
			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
			break;
		
		case "coin_button":
			MTUIController.SetWindowStatus(EnumUIWindow.iap_uiwindow, true, 0);
			break;
		// Spends one stored move pack to add 5 to this level's move limit and sets dataDirty so
		// GamePlay refreshes. For example, a stored count of 2 becomes 1 and a limit of 20 becomes
		// 25. With no packs left it opens the purchase window with status 2.
		case "moves_button":
			int movesNum = CConfiguration.GetConfigInt((ConfigurationNameType.MOVES_NUM));
			if (movesNum > 0) {
				LevelData.limitAmount += 5;
				GamePlay.Instance.dataDirty = true;
				CConfiguration.SetConfig(ConfigurationNameType.MOVES_NUM, movesNum - 1);
				
				GamePlay.Instance.MovesAnim();
			}
			else
				MTUIController.SetWindowStatus(EnumUIWindow.iap_uiwindow,  true,  2);
			break;
		}
		;
    }
	
	/// <summary>
	/// Receives the object whose animation just ended and chooses the follow-up step by its name,
	/// sometimes together with mLastPressButton.
	/// </summary>
	public void OnHandleAnimFinish(GameObject obj)
    {
		switch (obj.name) {
			case "result_group":
				if (mLastPressButton == "result_close_button") {
					InitWindow(false, 0);
					MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
				}
				break;
			case "mission_group":
				// The mission panel's animation ends for both close and start; the remembered
				// button decides whether to return to the map or play the goal banner.
				if (mLastPressButton == "mission_close_button") {
					InitWindow(false, 0);
					MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true, 0);
				} else if (mLastPressButton == "mission_start_button") {
					GetTrans("goal_group").animation.Play(mBannerAnim);
				}
				break;
			case "goal_group":
				// Play becomes possible only once the goal banner has finished.
				GamePlay.Instance.currentState = GameState.Ready;
				break;
			case "nomove_group":
				break;
			// Second step of a win: the top and bottom banners leave and the result panel is
			// filled using the missions stored by ShowGameResult.
			case "complete_group":
				TopBannerMoveOut();
				ShowComplete(mMissionList);
				break;
			case "hint_group":
				// ShowHintWord moves the hint to (0, 0, -5) to play it; this puts it back at its
				// resting position.
				GetTrans("hint_group").localPosition = mHintGroupPos;
				break;
			case "get_score":
				NGUITools.SetActive(obj.transform, false);
				break;
			case "bottom_group":
				// When the bottom bar's animation ends, each prop recalculates its local position.
				GetTrans("hammer").GetComponent<prop_ctrl>().UpdateLocalPosition();
				GetTrans("kettle").GetComponent<prop_ctrl>().UpdateLocalPosition();
				GetTrans("magic").GetComponent<prop_ctrl>().UpdateLocalPosition();
				GetTrans("rocket").GetComponent<prop_ctrl>().UpdateLocalPosition();
				break;
			default:
				break;
		}
		
		// Cleared after every animation end, so a remembered press drives at most one follow-up.
		mLastPressButton = string.Empty;
	}
	
	//由于1,4,7用一种背景，2,5,8用一种背景，3,6,9用一种背景，依此循环
	void ChangeLocalBackground(int level) {
		// (level - 1) % 3 picks the texture. Levels 1, 4 and 7 give 0 ("back"), level 2 gives 1
		// ("back-00"), and level 3 gives 2 ("back-01"). For a level of 0 or below, C# yields a
		// negative remainder, no branch matches, and the texture stays as it was.
		if ((level - 1)%3 == 0) {
			UITexture tex = GetTrans("game_background").GetComponent<UITexture>();
			
			tex.mainTexture = (Texture)Resources.Load("Texture/back");
		} else if ((level - 1)%3 == 1) {
			UITexture tex = GetTrans("game_background").GetComponent<UITexture>();
			
			tex.mainTexture = (Texture)Resources.Load("Texture/back-00");
		} else if ((level - 1)%3 == 2) {
			UITexture tex = GetTrans("game_background").GetComponent<UITexture>();
			
			tex.mainTexture = (Texture)Resources.Load("Texture/back-01");
		}
	}
	
	/// <summary>
	/// Puts every panel back where InitWindow found it and stops the mission panel's animation so
	/// it can't move the panel again. It also zeroes the no-moves counter, so that count covers one
	/// attempt only.
	/// </summary>
	void ResetGroupTranLPos() {
		GetTrans("result_group").localPosition = mResultGroupPos;
		GetTrans("quit_group").localPosition = mQuitGroupPos;
		GetTrans("mission_group").animation.Stop();
		GetTrans("mission_group").localPosition = mMissionGroupPos;
		GetTrans("failed_group").localPosition = mFailGroupPos;
		GetTrans("nomove_group").localPosition = mNoMoreGroupPos;
		GetTrans("heromode_group").localPosition = mHeroModeGroupPos;
		GetTrans("goal_group").localPosition = mGoalGroupPos;
		GetTrans("complete_group").localPosition = mCompleteGroupPos;
		GetTrans("hint_group").localPosition = mHintGroupPos;
		GetTrans("top_group").localPosition = mTopGroupPos;
		GetTrans("bottom_group").localPosition = mBottomGroupPos;
		noMovesCount = 0;
	}
	
	/// <summary>
	/// Remaining count last shown for each banner slot; the banner pulses only when a slot's value
	/// changes. Only the first 4 of the 10 entries are used.
	/// </summary>
	int[] m_last_score = new int[10];
	
	/// <summary>
	/// 显示分数
	/// 此处逻辑不能放在Update中
	/// </summary>
	/// <param name="missionList">Mission list.</param>
	public void ShowScore(List<Mission> missionList) {
		//1.显示过关条件，和当前条件完成情况
		Transform bannerTran = GetTrans("banner_group");
		// Up to four goal slots; slots past the mission count are hidden.
		for (int i = 0; i < 4; i++) {
			Transform targetTran = GetTrans(bannerTran, "need" + (i + 1));
			if (missionList.Count > i) {
				NGUITools.SetActive(targetTran, true);
				
				//设置具体的图片
				Transform imgTran = GetTrans(targetTran, "img");
				SetItemImage(imgTran, missionList[i].type, 1.0f);
				
				int curAmount = missionList[i].amount;
				// For the box mission types the progress comes from MissionManager.GetIce()
				// instead of the mission's own amount.
				if (missionList[i].type == MissionType.box_one || missionList[i].type == MissionType.box_two || missionList[i].type == MissionType.box_three) {
					curAmount = MissionManager.Instance.GetIce();
				}
				
				// The target comes from LevelData's mission of the same type. Once it is met, the
				// slot shows a check instead of a number.
				int maxAmount = LevelData.GetMission(missionList[i].type).amount;
				//2.如果达到对应的分数，显示对勾
				if (curAmount >= maxAmount) {
					GetTrans(targetTran, "check").active = true;
					GetTrans(targetTran, "left_num").active = false;
				} else {
					GetTrans(targetTran, "check").active = false;
					//显示剩余数目和进度
					SetUILabel(GetTrans(targetTran, "left_num"), maxAmount - curAmount);
					// Scales from 1.5 back to 1 over 0.2 s, only when the remaining count differs
					// from last time, so repeated calls with unchanged values don't pulse the
					// slot.
					if (m_last_score[i] != maxAmount - curAmount) {
						m_last_score[i] = maxAmount - curAmount;
						
						TweenScale(GetTrans(targetTran, "target").gameObject, new Vector3(1.5f, 1.5f, 1f), 	new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
					}
				}
			} else {
				NGUITools.SetActive(targetTran, false);
			}
		}
		
		//3.根据当前得分计算星级进度
		int curScore = MissionManager.Instance.GetScore();
		Transform starGroup = GetTrans(bannerTran, "star_group");
		// Points on the progress bar where stars one, two and three are reached.
		float[] starFilAmount = {0.28f, 0.63f, 1.0f};
		float filAmount = 0f;
		// Reached stars set the fill to their own mark. The first star not reached adds the
		// fraction of the way through its score band, and the loop then stops. Example with
		// thresholds 1000/2000/3000 and a score of 1500: star 1 gives 0.28, then star 2 adds
		// (500/1000)·(0.63−0.28) = 0.175, for a total of 0.455.
		for (int i = 0; i < 3; i++) {
			Transform starTran = GetTrans(starGroup, "star" + (i + 1));
			if (curScore >= Mission.starLevelNum[i]) {
				starTran.active = true;
				filAmount = starFilAmount[i];
				
			} else {
				//算出当前分数处于哪个阶段
				//上阶段的分数设定
				int upperLevelMax = (i > 0) ? Mission.starLevelNum[i - 1] : 0;
				float upperLevelFinishAmount = (i > 0) ? starFilAmount[i - 1] : 0f;
				
				int upLimit = Mission.starLevelNum[i];
				
				int levelRange = upLimit - upperLevelMax;
				int scoreInLevel = curScore - upperLevelMax;
				
				filAmount += ((float)scoreInLevel/(float)levelRange)*(starFilAmount[i]-upperLevelFinishAmount);
				
				break;
			}
		}
		
		//调整进度条显示
		GetTrans(bannerTran, "process").GetComponent<UISprite>().fillAmount = filAmount;
	}
	
	public void SetItemImage(Transform tran, MissionType type, float size = 1.0f) {
		UISprite sprite = tran.GetComponent<UISprite>();
		// Without a UISprite on the transform, an error is logged and nothing changes.
		if (sprite == null) {
			CDebug.LogError("Have a bug, check it");
			return;
		}
		
		string spName = string.Empty;
		switch (type) {
		case MissionType.green:
		case MissionType.red:
		case MissionType.yellow:
		case MissionType.brown:
		case MissionType.purple:
		case MissionType.blue:
			// The six color types map to sprites by enum value; a value of 3, for example, gives
			// "icon-03".
			spName = "icon-0" + (int)type;
			break;
		case MissionType.ice_bob:
			spName = "snow-02";
			break;
		case MissionType.box_one:
			spName = "lock-00";
			break;
		case MissionType.box_two:
			spName = "lock-01";
			break;
		case MissionType.box_three:
			spName = "lock-02";
			break;
		case MissionType.chick:
			spName = "egg-02";
			break;
		case MissionType.flower:
			spName = "flower-02";
			break;
		}
		
		SetSprite(tran, spName, size);
	}
	
	public void ShowGameResult(bool win, List<Mission> missionList) {
		if (win) {
			// The result panel waits for the complete banner: this list is kept, and ShowComplete
			// runs when that banner's animation ends.
			mMissionList = missionList;
			GetTrans("complete_group").animation.Play(mBannerAnim);
			
			MTMusicControl.PlayClickSound(Enum_Music.win);
			
			CUmeng.SendEvt(UmengEvent.win_stage, mCurLevel);
			
			CUmeng.FinishLevel(mCurLevel);
		} else {
			// A loss shows the fail panel at once.
			ShowFail(missionList);
			
			CUmeng.SendEvt(UmengEvent.lose_stage, mCurLevel);
			CUmeng.FailLevel(mCurLevel);
		}
		
		// The level's no-moves count is reported only when it happened at least once during this
		// attempt.
		if (noMovesCount != 0) {
			CUmeng.SendEvt(UmengEvent.no_moves, "Level", mCurLevel.ToString());
			CUmeng.SendEvt(UmengEvent.no_moves, mCurLevel.ToString(), noMovesCount.ToString());
		}
		
		// Runs by name once per finished game, win or loss.
		StartCoroutine("ShowInterAdInteral");
	}
	
	IEnumerator ShowInterAdInteral() {
		yield return new WaitForSeconds(0f);
		
		// An interstitial is shown every N results, where N comes from CStaticData. With N = 3 it
		// appears on the 3rd, 6th and later multiples, and the counter goes back to 0 each time.
		showInterAdInteralTime ++;
		if (showInterAdInteralTime >= CStaticData.GetAdInteralTime()) {
			admob.ShowInterstitialAd();
			showInterAdInteralTime = 0;
		}
		
	}
	
	/// <summary>
	/// Fills the fail panel with the level number and one icon per mission. Each icon gets a right
	/// or wrong mark, using the same met-target test as ShowScore.
	/// </summary>
	public void ShowFail(List<Mission> missionList) {
		Transform failedGroup = GetTrans("failed_group");
		SetUILabel(GetTrans(failedGroup, "level_num"), mCurLevel);
		
		Transform needGroup = GetTrans(failedGroup, "need_group");
		float offset = 100f;
		for (int i = 0; i < 4; i++) {
			Transform goal = GetTrans(needGroup, "goal" + (i + 1));
			if (missionList.Count > i) {
				NGUITools.SetActive(goal, true);
				//一个条件显示一个图标
				Transform imgTran = GetTrans(GetTrans(goal, "img"), "bg");
				SetItemImage(imgTran, missionList[i].type, 1.0f);
				
				int curAmount = missionList[i].amount;
				if (missionList[i].type == MissionType.box_one || missionList[i].type == MissionType.box_two || missionList[i].type == MissionType.box_three) {
					curAmount = MissionManager.Instance.GetIce();
				}
				
				int maxAmount = LevelData.GetMission(missionList[i].type).amount;
				
				if (curAmount >= maxAmount) {
					SetSprite(GetTrans(goal, "check"), mRightSp, 0f);
				} else {
					SetSprite(GetTrans(goal, "check"), mWrongSp, 0f);
				}
			} else {
				NGUITools.SetActive(goal, false);
			}
		}
		
		Vector3 groupPos = needGroup.localPosition;
		// Centers the goal row from a 100-unit spacing. With 3 missions, x = −100·2/2 = −100, and
		// with 1 mission x = 0.
		groupPos.x = -offset * (missionList.Count - 1)/2f;
		needGroup.localPosition = groupPos;
		
		needGroup.GetComponent<UIGrid>().repositionNow = true;
		
		failedGroup.animation.Play(mWinInAnim);
	}
	
	public void ShowComplete(List<Mission> missionList) {
		//1.设置当前关卡,成功动画播放完毕后显示当前关卡
		Transform resultGroup = GetTrans("result_group");
		// Fills the result panel, plays staggered star animations, and saves the star count and
		// furthest level reached.
		SetUILabel(GetTrans(resultGroup, "level_num"), mCurLevel);
		
		//2.设置当前得分
		int curScore = MissionManager.Instance.GetScore();
		Transform starGroup = GetTrans(resultGroup, "star_group");
		int level = 0;
		for (int i = 0; i < 3; i++) {
			Transform starTran = GetTrans(starGroup, "star" + (i + 1));
			if (curScore >= Mission.starLevelNum[i]) {
				NGUITools.SetActive(starTran, true);
				starTran.localScale = Vector3.zero;
				// Each earned star starts at scale zero and grows to full size after a delay of
				// 0.5 + 0.25·(i+1) s, which is 0.75, 1.0 and 1.25 s. A sound is timed to each one.
				TweenScale(starTran.gameObject, Vector3.zero, Vector3.one, 0.25f, 0.5f + (0.25f) * (i + 1));
				StartCoroutine(OpenSound(0.5f + (0.25f) * (i + 1), Enum_Music.result_star));
				NGUITools.SetActive(starTran, true);
				level++;
			} else {
				NGUITools.SetActive(starTran, false);
			}
		}
		
		int maxLimit = Mission.starLevelNum[2];
		//当前分数/最大分数百分比
		int precent = (int)(((float)curScore/(float)maxLimit)*100);
		SetUILabel(GetTrans(resultGroup, "complete_precent"), precent + "%");
		SetUILabel(GetTrans(resultGroup, "score"), "Score:" + MissionManager.Instance.GetScore());
		
		
		NGUITools.SetActive(GetTrans(resultGroup, "share_button"), true);
		
		// Map places are indexed from zero, so level n uses index n−1. The stored stars are only
		// ever raised, never lowered.
		MapPlace mp = CMap.GetMapPlace(mCurLevel - 1);
		if (mp.m_star_num < level) {
			mp.m_star_num = level;//星星的数量
			
			CMap.SetMapPlace(mp);
		}
		//储存玩家通关的最大关数
		int maxStage = CConfiguration.GetConfigInt((ConfigurationNameType.CUR_STAGE_NUM));
		// The furthest-stage record only moves forward, and only while the stored value is 99 or
		// less.
		if (maxStage < mCurLevel && maxStage <= 99) {
			CConfiguration.SetConfig(MTProtocol.ConfigurationNameType.CUR_STAGE_NUM, mCurLevel);
		}
		
		resultGroup.animation.Play(mWinInAnim);
	}
	
	IEnumerator OpenSound(float delayTime, Enum_Music music) {
		yield return new WaitForSeconds(delayTime);
		
		MTMusicControl.PlayClickSound(music);
	}
	
	/// <summary>
	/// Shows the pre-level mission panel with one icon per goal. It centers the row the same way
	/// ShowFail does and removes the map before the panel animates in.
	/// </summary>
	public void ShowGoals() {
		List<Mission> missionList = LevelData.GetLevelMission(mCurLevel);
		Transform missionGroup = GetTrans("mission_group");
		SetUILabel(GetTrans(missionGroup, "level_num"), mCurLevel);
		
		Transform needGroup = GetTrans(missionGroup, "need_group");
		float offset = 100f;
		for (int i = 0; i < 4; i++) {
			Transform goal = GetTrans(needGroup, "goal" + (i + 1));
			if (missionList.Count > i) {
				goal.gameObject.SetActive(true);
				//一个条件显示一个图标
				Transform imgTran = GetTrans(GetTrans(goal, "img"), "bg");
				SetItemImage(imgTran, missionList[i].type, 1.0f);
			} else {
				NGUITools.SetActive(goal, false);
			}
		}
		
		Vector3 groupPos = needGroup.localPosition;
		groupPos.x = -offset * (missionList.Count - 1)/2f;
		needGroup.localPosition = groupPos;
		
		needGroup.GetComponent<UIGrid>().repositionNow = true;
		
		Map.Instance.RemoveMap();
		
		missionGroup.animation.Play(mWinInAnim);
	}
	
	/// <summary>
	/// Fills the in-play goal banner with icons, target amounts, the move limit and the level
	/// number. It hides the three stars next to the moves display, centers the row with 90-unit
	/// spacing and plays the banner.
	/// </summary>
	public void ShowGoalBanner() {
		Transform goalGroup = GetTrans("goal_group");
		List<Mission> missionList = LevelData.GetLevelMission(mCurLevel);
		float offset = 90f;
		for (int i = 0; i < 4; i++) {
			Transform goal = GetTrans(goalGroup, "goal" + (i + 1));
			if (missionList.Count > i) {
				NGUITools.SetActive(goal, true);
				//一个条件显示一个图标
				Transform imgTran = GetTrans(GetTrans(goal, "img"), "bg");
				SetItemImage(imgTran, missionList[i].type, 1.0f);
				SetUILabel(GetTrans(goal, "num"), missionList[i].amount);
				
			} else {
				NGUITools.SetActive(goal, false);
			}
		}
		
		Transform movesGroup = GetTrans("moves_group");
		SetUILabel(GetTrans(movesGroup, "moves_num"), LevelData.limitAmount);
		SetUILabel(GetTrans(movesGroup, "level_num"), mCurLevel);
		
		//隐藏星级
		movesGroup = GetTrans(movesGroup.parent, "star_group");
		for (int i = 0; i < 3; i++) {
			Transform starTran = GetTrans(movesGroup, "star" + (i + 1));
			starTran.active = false;
		}
		
		Transform goal_gp = GetTrans(goalGroup, "group");
		Vector3 groupPos = goal_gp.localPosition;
		groupPos.x = -offset * (missionList.Count - 1)/2f;
		goal_gp.localPosition = groupPos;
		
		goal_gp.GetComponent<UIGrid>().repositionNow = true;
		
		goalGroup.animation.Play(mBannerAnim);
	}
	
	public void ShowQuitGame() {
		Transform quitGroup = GetTrans("quit_group");
		NGUITools.SetActive(quitGroup, true);
	}
	
	/// <summary>
	/// Counts no-moves events in the current attempt; ShowGameResult reports it and
	/// ResetGroupTranLPos zeroes it.
	/// </summary>
	int noMovesCount = 0;
	public void ShowNoMoves() {
		noMovesCount ++;
		Transform nomovesGroup = GetTrans("nomove_group");
		
		nomovesGroup.animation.Play(mBannerAnim);
	}
	
	/// <summary>
	/// Resets the top banner for a fresh attempt: each slot shows its full target and no check, and
	/// the score reads 0. Prop buttons are shown only for props in LevelData.showPropList. Both
	/// bars then slide in.
	/// </summary>
	public void TopBannerMoveIn() {
		Transform bannerTran = GetTrans("banner_group");
		List<Mission> missionList = LevelData.GetLevelMission(mCurLevel);
		for (int i = 0; i < 4; i++) {
			Transform targetTran = GetTrans(bannerTran, "need" + (i + 1));
			if (missionList.Count > i) {
				NGUITools.SetActive(targetTran, true);
				
				//设置具体的图片
				Transform imgTran = GetTrans(targetTran, "img");
				SetItemImage(imgTran, missionList[i].type, 1.0f);
				
				int maxAmount = missionList[i].amount;
				
				
				GetTrans(targetTran, "check").active = false;
				GetTrans(targetTran, "left_num").active = true;
				//显示剩余数目和进度
				
				SetUILabel(GetTrans(targetTran, "left_num"), maxAmount);
				
				
				
			} else {
				NGUITools.SetActive(targetTran, false);
			}
		}
		
		SetUILabel(GetTrans(bannerTran, "score_num"), 0);
		//显示过关条件，和当前条件完成情况
		Transform gridTran = GetTrans(bannerTran, "grid");
		Vector3 pos = gridTran.localPosition;
		// The integer part is worked out first: with 3 missions, −90·2/2 = −90, and adding 30
		// gives x = −60.
		pos.x = -90 * (missionList.Count - 1)/2 + 30f;
		gridTran.localPosition = pos;
		gridTran.GetComponent<UIGrid>().repositionNow = true;
		
		gridTran = GetTrans("prop_group");
		List<PropType> showPropList = LevelData.showPropList;
		if (showPropList.Contains(PropType.KETTLE)) NGUITools.SetActive(GetTrans(gridTran, "kettle_button"), true);
		else NGUITools.SetActive(GetTrans(gridTran, "kettle_button"), false);
		
		if (showPropList.Contains(PropType.MAGIC)) NGUITools.SetActive(GetTrans(gridTran, "magic_button"), true);
		else NGUITools.SetActive(GetTrans(gridTran, "magic_button"), false);
		
		if (showPropList.Contains(PropType.ROCKET)) NGUITools.SetActive(GetTrans(gridTran, "rocket_button"), true);
		else NGUITools.SetActive(GetTrans(gridTran, "rocket_button"), false);
		
		if (showPropList.Contains(PropType.SHOVEL)) NGUITools.SetActive(GetTrans(gridTran, "hammer_button"), true);
		else NGUITools.SetActive(GetTrans(gridTran, "hammer_button"), false);
		
		gridTran.GetComponent<UIGrid>().repositionNow = true;
		
		GetTrans("top_group").animation.Play("score_banner_in");
		GetTrans("bottom_group").animation.Play("bottom_group_in");
	}
	
	public void TopBannerMoveOut() {
		GetTrans("top_group").animation.Play("score_banner_out");
		GetTrans("bottom_group").animation.Play("bottom_group_out");
	}
	
	public void ShowHeroMode(int movesLeft) {
		Transform heroMode = GetTrans("heromode_group");
		heroMode.animation.Play(mBannerAnim);
		
		CUmeng.SendEvt(UmengEvent.hero_mode_left_moves, mCurLevel + "#" + movesLeft);
	}
	
	/// <summary>
	/// Only counts of 2, 3 and 5 show a word; any other count does nothing.
	/// </summary>
	public void ShowHintWord(int times) {
		Transform hintGroup = GetTrans("hint_group");
		if (times == 2) {
			SetSprite(GetTrans(hintGroup, "hint"), "great", 1.0f);
			hintGroup.animation.Play("hint_scale");
			hintGroup.localPosition = new Vector3(0f, 0f, -5f);
		} else if (times == 3) {
			SetSprite(GetTrans(hintGroup, "hint"), "amazing", 1.0f);
			hintGroup.animation.Play("hint_scale");
			hintGroup.localPosition = new Vector3(0f, 0f, -5f);
		} else if (times == 5) {
			SetSprite(GetTrans(hintGroup, "hint"), "fantastic", 1.0f);
			hintGroup.animation.Play("hint_scale");
			hintGroup.localPosition = new Vector3(0f, 0f, -5f);
		}
	}
	
	/// <summary>
	/// The mission's index in missionScores picks banner slot "need{i+1}". If no mission matches
	/// the type, the item is hidden at once.
	/// </summary>
	public void FlyToMissionIcon(Transform item, MissionType type) {
		Transform bannerTran = GetTrans("banner_group");
		Transform target = null;
		List<Mission> missionScores = MissionManager.Instance.missionScores;
		for (int i = 0; i < missionScores.Count; i++) {
			Transform targetTran = GetTrans(bannerTran, "need" + (i + 1));
			if (missionScores[i].type == type) {
				target = targetTran;
				SetItemImage(item, missionScores[i].type, 1.0f);
				break;
			}
		}
		
		if (target == null) {
			NGUITools.SetActive(item, false);
			return;
		}
		
		// The move takes 0.8 s and the item is hidden at 0.9 s, just after it arrives.
		iTween.MoveTo(item.gameObject, target.position, 0.8f);
		StartCoroutine(DelayDisappearItem(item, 0.9f));
	}
	
	IEnumerator DelayDisappearItem(Transform item, float time) {
		yield return new WaitForSeconds(time);
		
		NGUITools.SetActive(item, false);
	}
	
	public void Share(int winLevel) {
		MTMusicControl.PlayClickSound(Enum_Music.camera);
		// The old file is deleted first so that OpenShareWin waits for the new capture instead of
		// finding the previous one.
		RemoveScreenshotFile();
		Application.CaptureScreenshot(mScreenShotName);
		//需要通过协程来或者图片生成后的信号
		StopCoroutine("OpenShareWin");
		StartCoroutine("OpenShareWin", winLevel);
	}
	
	IEnumerator OpenShareWin(int winLevel) {
		string img_path = CProtocol.m_response_directory + mScreenShotName;
		// Checks every 0.05 s until the screenshot exists, then shares it with text built from the
		// level and the current score.
		while (!System.IO.File.Exists(img_path)) {
			yield return new WaitForSeconds(0.05f);
		}
		
		string shareStr = CDocumentData.GetShareText(winLevel, MissionManager.Instance.GetScore());
		ShareTextWithImage(img_path, shareStr);
	}
	
	void RemoveScreenshotFile() {
		string img_path = CProtocol.m_response_directory + mScreenShotName;
		if (System.IO.File.Exists(img_path)) {
			System.IO.File.Delete(img_path);
		}
	}
	
	/// <summary>
	/// Called every 0.3 s while the window is shown; it copies the stored coin, move and prop
	/// counts onto their buttons.
	/// </summary>
	void UpdateBottomValue() {
		int coinNum = CConfiguration.GetConfigInt((ConfigurationNameType.COIN_NUM));
		SetSysLabel(GetTrans("coin_button"), coinNum);
		
		int shoveNum = CConfiguration.GetConfigInt((ConfigurationNameType.SHOVE_NUM));
		SetSysLabel(GetTrans("hammer_button"), shoveNum);
		
		int movesNum = CConfiguration.GetConfigInt((ConfigurationNameType.MOVES_NUM));
		SetSysLabel(GetTrans("moves_button"), movesNum);
		
		int kettle = CConfiguration.GetConfigInt((ConfigurationNameType.KETTLE_NUM));
		SetSysLabel(GetTrans("kettle_button"), kettle);
		
		int magic = CConfiguration.GetConfigInt((ConfigurationNameType.MAGIC_NUM));
		SetSysLabel(GetTrans("magic_button"), magic);
		
		int rocket = CConfiguration.GetConfigInt((ConfigurationNameType.ROCKET_NUM));
		SetSysLabel(GetTrans("rocket_button"), rocket);
	}
}
