using MTProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		static Transform Win { get { return MTUIController.GetUIWindow(EnumUIWindow.game_uiwindow); } }
		static Transform Part(string path) { return Win.Find(path); }
		static bool Plays(string group, string clip) { return Part(group).animation.IsPlaying(clip); }

		// Opens the level from the map after a fresh start with the levels before it passed.
		static void OpenLevel(int level, int movesNum = 0)
		{
			GameStart.Run();
			CConfiguration.SetConfig(ConfigurationNameType.CUR_STAGE_NUM, level - 1);
			CConfiguration.SetConfig(ConfigurationNameType.MOVES_NUM, movesNum);
			Host.Click("play_button");
			Host.Click("group" + ((level - 1) / 20 + 1) + "/map_place" + ((level - 1) % 20 + 1));
		}

		// Start, then frames until the goal banner's end starts the runner.
		static void StartRound(string button = "mission_start_button")
		{
			Host.Click(button);
			UntilPlaying();
		}

		static void UntilPlaying()
		{
			for (int i = 0; i < 60 && GamePlay.Instance.currentState != GameState.Playing; i++) Host.Step();
		}

		static Transform Bean { get { return Part("runner/running_bean"); } }
		static Transform Barrier(int n) { return Part("runner/barriers/barrier" + n); }

		// Frames until the round ends (the bean runs into a barrier).
		static void RunToEnd()
		{
			for (int i = 0; i < 300 && GamePlay.Instance.currentState == GameState.Playing; i++) Host.Step();
		}

		// Points as collider.cs sends them, the bean runs into the first barrier, the complete banner ends.
		static void WinRound(int points)
		{
			for (int i = 0; i < points; i++) Win.SendMessage("AddScore", 1);
			RunToEnd();
			Host.Wait(1.1f);
		}

		// A level opened from the map shows its goals; start and the goal banner's end start the round.
		[Fact]
		public void LevelWindowShowsGoalsThenStartsRound()
		{
			OpenLevel(1);

			Assert.True(GameStart.IsShown(EnumUIWindow.game_uiwindow));
			Assert.False(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.True(Plays("mission_group", "win_get_in"));
			Assert.Equal("1", Part("mission_group/level_num").GetComponent<UILabel>().text);
			Assert.True(Part("mission_group/need_group/goal1").gameObject.activeSelf);
			Assert.False(Part("mission_group/need_group/goal2").gameObject.activeSelf);

			Host.Click("mission_start_button");
			Assert.Equal(GameState.Prepare, GamePlay.Instance.currentState);
			Assert.True(Plays("goal_group", "banner_in_out"));
			Assert.Equal("3", Part("goal_group/group/goal1/num").GetComponent<UILabel>().text);
			Host.Wait(1.4f);
			Assert.Equal(GameState.Prepare, GamePlay.Instance.currentState);
			Host.Wait(0.2f);
			Assert.Equal(GameState.Playing, GamePlay.Instance.currentState);
		}

		// A won round lights the score banner's stars, shows the result with its stars and saves the stage
		// reached and the place's stars.
		[Fact]
		public void WonRoundShowsStarsAndSavesProgress()
		{
			OpenLevel(1);
			StartRound();
			Assert.False(Part("top_group/banner_group/star_group/star1").gameObject.activeSelf);
			WinRound(5);
			Assert.True(Part("top_group/banner_group/star_group/star2").gameObject.activeSelf);
			Assert.False(Part("top_group/banner_group/star_group/star3").gameObject.activeSelf);
			Assert.Equal("5", Part("top_group/banner_group/score_num").GetComponent<UILabel>().text);
			Assert.False(Part("top_group/banner_group/grid/need1/left_num").gameObject.activeSelf);

			Assert.Equal(GameState.GameOver, GamePlay.Instance.currentState);
			Assert.True(Plays("result_group", "win_get_in"));
			Assert.Equal("Score:5", Part("result_group/score").GetComponent<UILabel>().text);
			Assert.True(Part("result_group/star_group/star2").gameObject.activeSelf);
			Assert.False(Part("result_group/star_group/star3").gameObject.activeSelf);
			Assert.Equal(1, CConfiguration.GetConfigInt(ConfigurationNameType.CUR_STAGE_NUM));
			Assert.Equal(2, CMap.GetMapPlace(0).m_star_num);
			Assert.False(Plays("failed_group", "win_get_in"));

			// Share takes a screenshot and hands it to the share sheet with the level and score.
			Host.Click("share_button");
			Host.Wait(0.2f);
			Assert.Contains("[Share] " + CProtocol.m_response_directory + "jietu.JPG I cleared level 1 with a score of 5!", GameStart.Log);

			// Again starts with the banner's stars off and the goal's count shown.
			Host.Click("result_again_button");
			Assert.False(Part("top_group/banner_group/star_group/star2").gameObject.activeSelf);
			Assert.True(Part("top_group/banner_group/grid/need1/left_num").gameObject.activeSelf);
		}

		// moves_button spends a stored moves prop for 5 more moves, or opens the shop on the props tab.
		[Theory]
		[InlineData(1)]
		[InlineData(0)]
		public void MovesButtonUsesStoredMovesOrOpensShop(int stored)
		{
			OpenLevel(1, stored);
			StartRound();
			Host.Click("moves_button");

			bool used = stored > 0;
			Assert.Equal(used ? 25 : 20, LevelData.limitAmount);
			Assert.Equal(0, CConfiguration.GetConfigInt(ConfigurationNameType.MOVES_NUM));
			Assert.Equal(used ? "25" : "20", Part("top_group/banner_group/moves_group/moves_num").GetComponent<UILabel>().text);
			Assert.Equal(!used, GameStart.IsShown(EnumUIWindow.iap_uiwindow));
			if (!used)
			{
				Assert.Null(Host.Find("coin_root"));
				Assert.Equal("iconbutton-01", Host.Find("0_buy_hammer_item/icon").GetComponent<UISprite>().spriteName);
			}
		}

		// Next goes on to the following level, but level 100 has no next; the background follows the level.
		[Theory]
		[InlineData(99, 100, GameState.Prepare, "back-01")]
		[InlineData(100, 100, GameState.GameOver, "back")]
		public void NextAfterWinStopsAtLastLevel(int level, int next, GameState state, string background)
		{
			OpenLevel(level);
			Assert.Equal(background, Part("game_background").GetComponent<UITexture>().mainTexture.name);
			StartRound();
			WinRound(LevelData.GetMission(MissionType.Score).amount);
			Assert.Equal(level, CConfiguration.GetConfigInt(ConfigurationNameType.CUR_STAGE_NUM));

			Host.Click("result_next_button");
			Assert.Equal(next, MTGameWindowHandle.Instance.mCurLevel);
			Assert.Equal(state, GamePlay.Instance.currentState);
			Assert.Equal("back", Part("game_background").GetComponent<UITexture>().mainTexture.name);
		}

		// Pause then quit_ok ends the round and returns to the map.
		[Fact]
		public void QuitOkReturnsToMap()
		{
			OpenLevel(1);
			StartRound();
			Host.Click("pause_button");
			Assert.True(Plays("quit_group", "win_get_in"));
			Host.Click("quit_ok_button");

			Assert.Equal(GameState.GameOver, GamePlay.Instance.currentState);
			Assert.False(GameStart.IsShown(EnumUIWindow.game_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.map_uiwindow));

			// The round stopped: opened again, nothing runs before start.
			Host.Click("group1/map_place1");
			float x = Barrier(1).localPosition.x;
			Host.Wait(1f);
			Assert.Equal(x, Barrier(1).localPosition.x);
			Assert.True(Bean.GetComponent<Rigidbody>().isKinematic);
		}

		// The bean runs, jumps over a barrier for a point, picks up the star behind it for a coin, and the
		// next barrier's front ends the round; again resets bean and barriers.
		[Fact]
		public void RunnerRoundScoresCoinsEndsAndRestarts()
		{
			OpenLevel(1);
			int coins = CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM);
			StartRound();
			Assert.False(Bean.GetComponent<Rigidbody>().isKinematic);
			float x = Barrier(1).localPosition.x;
			Host.Step();
			Assert.Equal(x - 500f * Host.FrameTime, Barrier(1).localPosition.x, 2);

			while (Barrier(1).localPosition.x - Bean.localPosition.x > 160) Host.Step();
			Host.Tap();
			Host.Step(2);
			Assert.True(Bean.localPosition.y > -200);
			RunToEnd();

			Assert.Equal(1, MissionManager.Instance.GetScore());
			Assert.Equal("2", Part("top_group/banner_group/grid/need1/left_num").GetComponent<UILabel>().text);
			Assert.Equal(coins + 1, CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM));
			Assert.Contains("[Audio] play get_star", GameStart.Log);
			Assert.True(Plays("failed_group", "win_get_in"));
			Assert.Equal("bad", Part("failed_group/need_group/goal1/check").GetComponent<UISprite>().spriteName);

			Host.Click("failed_again_button");
			Assert.Equal(new Vector3(-250, -200, 0), Bean.localPosition);
			Assert.True(Bean.GetComponent<Rigidbody>().isKinematic);
			Assert.False(Barrier(1).gameObject.activeSelf);
			Assert.Equal(0, MissionManager.Instance.GetScore());
			UntilPlaying();
			Assert.InRange(Barrier(1).localPosition.x, 400f, 480f);
		}

		// A second jump in the air works, a third does not; a landing gives the jumps back.
		[Fact]
		public void AtMostTwoJumpsBeforeLanding()
		{
			OpenLevel(1);
			StartRound();
			Rigidbody body = Bean.GetComponent<Rigidbody>();
			Host.Tap();
			Host.Step(10);
			float before = body.velocity.y;
			Host.Tap();
			Host.Step();
			float second = body.velocity.y;
			Host.Tap();
			Host.Step();
			Assert.True(second > before + 2f);
			Assert.True(body.velocity.y < second);

			while (Bean.localPosition.y > -200f) Host.Step();
			Host.Tap();
			Host.Step();
			Assert.Equal(GameState.Playing, GamePlay.Instance.currentState);
			Assert.True(body.velocity.y > 2f);
		}

		// With WITH_ADMOB the level window shows the banner, and every third result shows the
		// interstitial, which is made and loaded anew after it closes; enabled again, the ads destroy the
		// earlier banner and interstitial.
		[Fact]
		public void AdMobBannerAndInterstitialEveryThirdResult()
		{
			GameStart.Run();
			int mark = GameStart.Log.Length;
			Constants.WITH_ADMOB = true;
			try
			{
				admob ads = new GameObject("ads").AddComponent<admob>();
				ads.enabled = false;
				ads.enabled = true;
				Assert.Contains("[AdMob] banner destroy", GameStart.Log.Substring(mark));
				Assert.Contains("[AdMob] interstitial destroy", GameStart.Log.Substring(mark));
				Host.Click("play_button");
				Host.Click("group1/map_place1");
				Assert.Contains("[AdMob] new banner", GameStart.Log.Substring(mark));
				Assert.Contains("[AdMob] banner show", GameStart.Log.Substring(mark));

				for (int i = 0; i < 3; i++)
				{
					Assert.DoesNotContain("[AdMob] interstitial show", GameStart.Log);
					StartRound(i == 0 ? "mission_start_button" : "failed_again_button");
					RunToEnd();
					Host.Step(3);
				}
			}
			finally
			{
				Constants.WITH_ADMOB = false;
			}
			string shown = GameStart.Log.Substring(GameStart.Log.IndexOf("[AdMob] interstitial show"));
			Assert.Contains("[AdMob] interstitial closed", shown);
			Assert.Contains("[AdMob] new interstitial", shown);
			Assert.Contains("[AdMob] interstitial loaded", shown);
		}

		// A level's start, fail and finish go to Umeng with its number.
		[Fact]
		public void LevelStartFailFinishGoToUmeng()
		{
			OpenLevel(2);
			Umeng.Analytics.Events.Clear();
			StartRound();
			RunToEnd();
			StartRound("failed_again_button");
			WinRound(4);

			Assert.Equal(new[] { "StartLevel level2", "FailLevel level2", "StartLevel level2", "FinishLevel level2" },
				Umeng.Analytics.Events.FindAll(e => e.Contains("Level level")));
		}

		// A board piece as a view holds it: Item and ItemObject on the piece, its image with the animations.
		static ItemObject Piece(ItemType type, bool locked)
		{
			GameObject go = new GameObject("piece");
			Item item = go.AddComponent<Item>();
			item.type = type;
			item.staySquare = new GameObject("square").AddComponent<Square>();
			item.staySquare.locked = locked;
			GameObject img = new GameObject("ibtn");
			img.transform.parent = go.transform;
			img.AddComponent<Animation>();
			img.AddComponent<MTUIAnimation>();
			new GameObject("count").AddComponent<UILabel>().transform.parent = go.transform;
			ItemObject piece = go.AddComponent<ItemObject>();
			piece.itemScript = item;
			piece.sprite = img.AddComponent<UISprite>();
			return piece;
		}

		// Pressing a piece selects its item only when its square lets it out.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void PiecePressSelectsItemUnlessSquareLocked(bool locked)
		{
			GamePlay play = new GameObject("board").AddComponent<GamePlay>();
			ItemObject piece = Piece(ItemType.red, locked);
			Host.Press("piece", true);
			Assert.Equal(locked ? null : piece.itemScript, play.selectedItem);
		}

		// A square's press (not its release) goes to the map editor.
		[Fact]
		public void SquarePressGoesToMapEditor()
		{
			MapEditor editor = new GameObject("editor").AddComponent<MapEditor>();
			SquareObject cell = new GameObject("cell").AddComponent<SquareObject>();
			cell.squareScript = cell.gameObject.AddComponent<Square>();
			Host.Press("cell", false);
			Assert.Null(editor.selectedSquare);
			Host.Press("cell", true);
			Assert.Same(cell.squareScript, editor.selectedSquare);
		}

		// Nictation starts a fruit's blink frames; eggs never blink.
		[Theory]
		[InlineData(ItemType.red, true, "nictation-1-")]
		[InlineData(ItemType.egg, false, "")]
		public void NictationBlinksFruitButNotEggs(ItemType type, bool blinks, string prefix)
		{
			ItemObject piece = Piece(type, false);
			piece.Play(ItemObjectStatus.Normal);
			piece.Play(ItemObjectStatus.Nictation);
			MTUIAnimation blink = piece.GetComponentInChildren<MTUIAnimation>();
			Assert.Equal(blinks, blink.enabled);
			Assert.Equal(prefix, blink.mPrefix);
		}
	}
}
