using System.Collections.Generic;
using UnityEngine;
using MTProtocol;

/// <summary>
/// The runner round of the game window: starts a level, starts the bean and the barriers when the
/// goal banner ends, and takes the score, star and game over messages that collider sends to the
/// window root.
/// </summary>
public class GamePlay : MonoBehaviour
{
	public static GamePlay Instance = null;

	public int currentLevel = 1;
	// The window sets it when it changes the level data (moves added).
	public bool dataDirty = false;
	public Item selectedItem;

	private GameState mState = GameState.GameOver;
	private beanctl mBean;
	private barrierctl mBarrier;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Setting Ready after StartLevel starts the runner and makes the state Playing.
	/// </summary>
	public GameState currentState
	{
		get { return mState; }
		set
		{
			if (value != GameState.Ready)
			{
				// Game over in a round that plays stops the runner; only GameOverTrigger then shows a result.
				if (value == GameState.GameOver && mState == GameState.Playing)
				{
					mBean.Reset();
					mBarrier.Reset();
				}
				mState = value;
				return;
			}
			// The runner starts once for each StartLevel.
			if (mState != GameState.Prepare)
				return;
			FindRunner();
			mBean.Play();
			mBarrier.Play();
			mState = GameState.Playing;
		}
	}

	public void StartLevel(int level)
	{
		currentLevel = level;
		MissionManager.Instance.StartMissions(LevelData.GetLevelMission(level));
		CUmeng.StartLevel(level);

		FindRunner();
		mBean.Reset();
		mBarrier.Reset();
		mState = GameState.Prepare;
	}

	public void AddScore(int score)
	{
		// A point that lands with the game over hit does not change the result already shown.
		if (mState != GameState.Playing)
			return;
		MissionManager.Instance.AddPoints(score);
		MTGameWindowHandle window = MTGameWindowHandle.Instance;
		window.SetUILabel(window.GetTrans(window.GetTrans("banner_group"), "score_num"), MissionManager.Instance.GetScore());
		window.ShowScore(MissionManager.Instance.missionScores);
	}

	public void AddStar(int star)
	{
		int coin = CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM);
		CConfiguration.SetConfig(ConfigurationNameType.COIN_NUM, coin + star);
	}

	public void GameOverTrigger()
	{
		if (mState != GameState.Playing)
			return;
		currentState = GameState.GameOver;

		List<Mission> missionScores = MissionManager.Instance.missionScores;
		bool win = true;
		for (int i = 0; i < missionScores.Count; i++)
		{
			if (missionScores[i].amount < LevelData.GetMission(missionScores[i].type).amount)
				win = false;
		}
		MTGameWindowHandle.Instance.ShowGameResult(win, missionScores);
	}

	/// <summary>
	/// Shows the moves limit after moves were added.
	/// </summary>
	public void MovesAnim()
	{
		MTGameWindowHandle window = MTGameWindowHandle.Instance;
		Transform movesNum = window.GetTrans(window.GetTrans("moves_group"), "moves_num");
		window.SetUILabel(movesNum, LevelData.limitAmount);
	}

	private void FindRunner()
	{
		if (mBean == null)
			mBean = GetComponentInChildren<beanctl>(true);
		if (mBarrier == null)
			mBarrier = GetComponentInChildren<barrierctl>(true);
	}
}
