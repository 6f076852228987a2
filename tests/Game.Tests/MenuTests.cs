using System;
using System.Collections.Generic;
using System.IO;
using MTProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		const string StoreUrl = "[Application] OpenURL: https://play.google.com/store/apps/details?id=com.example.game";

		static long Today() { return CUtility.DateTimeToUnixTime(DateTime.Today); }

		static AudioSource MainMusic()
		{
			foreach (AudioSource source in Host.Find("music_source(Clone)").GetComponents<AudioSource>())
				if (source.clip != null && source.clip.name == "main_scene") return source;
			return null;
		}

		// Ad items with icons on disk: app i has icon id 100 + i and order i; shows counted from zero.
		static void GiveAds(int count)
		{
			CAdData.sRecommend = new JSONObject(JSONObject.Type.OBJECT);
			List<string> apps = new List<string>();
			for (int i = 1; i <= count; i++)
			{
				File.WriteAllBytes(CAdData.m_response_directory + (100 + i) + ".png", new Texture2D(4, 4).EncodeToPNG());
				apps.Add("{\"icon_id\":" + (100 + i) + ",\"icon_url\":\"\",\"full_id\":0,\"full_url\":\"\",\"show_full\":0,\"name\":\"App" + i
					+ "\",\"order\":" + i + ",\"dl_url\":\"https://example.com/app" + i + "\"}");
			}
			CAdData.LoadData("{\"apps\":[" + string.Join(",", apps) + "]}");
		}

		static void Escape()
		{
			Host.Wait(0.5f);
			Host.Key(KeyCode.Escape);
			Host.Step();
		}

		// Play opens the level map in place of the main menu.
		[Fact]
		public void PlayOpensLevelMap()
		{
			GameStart.Run();

			Assert.True(Host.Click("main_uiwindow/play_button"));

			Assert.True(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.False(GameStart.IsShown(EnumUIWindow.main_uiwindow));
		}

		// Sound and music toggles flip their settings and marks, stop the music, and hold on the next start.
		[Fact]
		public void SoundAndMusicTogglesAreRememberedOnNextStart()
		{
			GameStart.Run();
			Assert.True(MainMusic().isPlaying);

			Host.Click("main_uiwindow/sound_button");
			Host.Click("main_uiwindow/music_button");

			Assert.False(CConfiguration.GetConfigBool(ConfigurationNameType.SOUND_SETTING));
			Assert.False(CConfiguration.GetConfigBool(ConfigurationNameType.MUSIC_SETTING));
			Assert.NotNull(Host.Find("sound_button/no_sound"));
			Assert.NotNull(Host.Find("music_button/no_music"));
			Assert.False(MainMusic().isPlaying);

			GameStart.Run(fresh: false);
			Assert.NotNull(Host.Find("sound_button/no_sound"));
			Assert.NotNull(Host.Find("music_button/no_music"));
			Assert.False(MTMainWindowHandle.sHasSound);
			Assert.Null(MainMusic());

			Host.Click("main_uiwindow/sound_button");
			Host.Click("main_uiwindow/music_button");
			Assert.Null(Host.Find("sound_button/no_sound"));
			Assert.Null(Host.Find("music_button/no_music"));
			Assert.True(MTMainWindowHandle.sHasSound);
			Assert.True(MainMusic().isPlaying);
		}

		// Rate, gift and rank open the game's store page and send their own Umeng event; review does as rate.
		[Theory]
		[InlineData("rate_button", "Event rate")]
		[InlineData("review_button", "Event rate")]
		[InlineData("gift_button", "Event gift")]
		[InlineData("rank_button", "Event rank")]
		public void StoreButtonsOpenStoreUrlAndSendEvent(string button, string evt)
		{
			GameStart.Run();
			Umeng.Analytics.Events.Clear();

			Host.Click("main_uiwindow/" + button);

			Assert.Contains(StoreUrl, GameStart.Log);
			Assert.Contains(evt, Umeng.Analytics.Events);
		}

		// The first start of a day shows day 1 and pays 1 coin; a second start that day shows and pays nothing.
		[Fact]
		public void DailyBonusPaysOnceADay()
		{
			GameStart.Run();

			Assert.True(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
			Assert.Equal(1, CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM));
			Assert.Equal(Today(), CConfiguration.GetConfigLong(ConfigurationNameType.LOGIN_TIME));
			Assert.Equal(1, CConfiguration.GetConfigInt(ConfigurationNameType.LOGIN_SEQ));
			Assert.Equal(Host.Find("day_group/day1").transform.localPosition, Host.Find("day_group/choose").transform.localPosition);

			GameStart.Run(fresh: false);

			Assert.False(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
			Assert.Equal(1, CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM));
		}

		// Yesterday's login advances the streak, a missed day restarts it, and day 7 is the most shown and paid.
		[Theory]
		[InlineData(1, 3, 4, 4)]
		[InlineData(2, 5, 1, 1)]
		[InlineData(1, 9, 10, 7)]
		public void DailyBonusStreak(int daysAgo, int seq, int newSeq, int shownDay)
		{
			GameStart.Run();
			CConfiguration.SetConfig(ConfigurationNameType.LOGIN_TIME, Today() - daysAgo * 86400L);
			CConfiguration.SetConfig(ConfigurationNameType.LOGIN_SEQ, seq);
			CConfiguration.SetConfig(ConfigurationNameType.COIN_NUM, 10);

			GameStart.Run(fresh: false);

			Assert.True(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
			Assert.Equal(newSeq, CConfiguration.GetConfigInt(ConfigurationNameType.LOGIN_SEQ));
			Assert.Equal(10 + shownDay, CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM));
			Assert.Equal(Host.Find("day_group/day" + shownDay).transform.localPosition, Host.Find("day_group/choose").transform.localPosition);
		}

		// close_button hides the bonus window; buy_btn hides it and opens the shop on the coin tab.
		[Theory]
		[InlineData("close_button", false)]
		[InlineData("buy_btn", true)]
		public void DailyBonusButtonsHideIt(string button, bool shop)
		{
			GameStart.Run();

			Assert.True(Host.Click("purchase_group/" + button));

			Assert.False(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
			Assert.Equal(shop, GameStart.IsShown(EnumUIWindow.iap_uiwindow));
			Assert.Equal(shop, Host.Find("coin_root") != null);
		}

		// The end of the bonus_in_out animation closes the window a second later.
		[Fact]
		public void DailyBonusClosesAfterItsAnimation()
		{
			GameStart.Run();
			Host.Wait(1f);
			Assert.True(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));

			Host.Wait(2f);

			Assert.False(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
		}

		// Escape on the main menu with ad items opens the exit window; an app click opens its page and counts a show.
		[Fact]
		public void EscapeOpensExitPromptWithApps()
		{
			GameStart.Run();
			GiveAds(5);

			Escape();
			Host.Step(2);

			Assert.True(GameStart.IsShown(EnumUIWindow.exit_uiwindow));
			Assert.Equal("App1", GameStart.Label<UILabel>("recommend_root/recommend_name").text);
			Assert.NotNull(GameStart.Label<UITexture>("top_game/icon").mainTexture);
			Assert.Null(Host.Find("top_game/loading"));
			Assert.Equal(new Vector3(0, -180, 0), Host.Find("recommend_list/4_ad_item").transform.localPosition);
			Assert.Equal("App5", GameStart.Label<UILabel>("4_ad_item/app_name").text);
			Assert.NotNull(GameStart.Label<UITexture>("4_ad_item/icon").mainTexture);
			Assert.Equal(1, CAdData.GetRecommendedTimes(101));

			Assert.True(Host.Click("recommend_list/2_ad_item"));

			Assert.Contains("[Application] OpenURL: https://example.com/app3", GameStart.Log);
			Assert.Equal(3, CAdData.GetRecommendedTimes(103));
		}

		// A first app with its full image on disk is shown full size in place of the list; a click opens it.
		// The next opening, led by an app without one, shows the top game and the list again.
		[Fact]
		public void ExitPromptShowsFullImageOfFirstApp()
		{
			GameStart.Run();
			GiveAds(2);
			File.WriteAllBytes(CAdData.m_response_directory + "201.png", new Texture2D(4, 4).EncodeToPNG());
			CAdData.LoadData(CAdData.sData.ToString().Replace("\"full_id\":0", "\"full_id\":201")
				.Replace("\"show_full\":0,\"name\":\"App1\"", "\"show_full\":1,\"name\":\"App1\""));

			Escape();
			Host.Step(2);

			Assert.Null(Host.Find("recommend_root"));
			Assert.NotNull(GameStart.Label<UITexture>("full_group/icon").mainTexture);
			Host.Click("exit_uiwindow/full_group");
			Assert.Contains("[Application] OpenURL: https://example.com/app1", GameStart.Log);

			Host.Click("exit_uiwindow/no_button");
			Escape();
			Assert.Null(Host.Find("full_group"));
			Assert.Equal("App2", GameStart.Label<UILabel>("recommend_root/recommend_name").text);
		}

		// No closes the exit window, yes quits.
		[Fact]
		public void ExitPromptNoClosesYesQuits()
		{
			GameStart.Run();
			GiveAds(2);
			Escape();

			Host.Click("exit_uiwindow/no_button");
			Host.Wait(0.6f);
			Assert.False(GameStart.IsShown(EnumUIWindow.exit_uiwindow));
			Assert.DoesNotContain("[Application] Quit", GameStart.Log);

			Escape();
			Assert.True(GameStart.IsShown(EnumUIWindow.exit_uiwindow));
			Host.Click("exit_uiwindow/yes_button");
			Assert.Contains("[Application] Quit", GameStart.Log);
		}

		// Escape on the main menu without ad items quits.
		[Fact]
		public void EscapeWithoutAdsQuits()
		{
			GameStart.Run();
			CAdData.LoadData("{\"apps\":[]}");

			Escape();

			Assert.Contains("[Application] Quit", GameStart.Log);
			Assert.Null(MTUIController.GetUIWindow(EnumUIWindow.exit_uiwindow));
		}

		// Escape on the level map goes back to the main menu.
		[Fact]
		public void EscapeOnMapReturnsToMainMenu()
		{
			GameStart.Run();
			Host.Click("main_uiwindow/play_button");

			Escape();

			Assert.False(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.main_uiwindow));
			Assert.DoesNotContain("[Application] Quit", GameStart.Log);
		}

		// SetupInnerFrame draws 0, 1, 2, 3 lines for 1, 2, 3, 4 apps below the top game.
		[Theory]
		[InlineData(1, 0)]
		[InlineData(2, 1)]
		[InlineData(3, 2)]
		[InlineData(4, 3)]
		public void ExitWindowFrameLines(int apps, int lines)
		{
			GameStart.Run();
			GiveAds(apps + 1);

			Escape();

			Assert.Equal(lines, Host.Find("recommend_root/frame_parent").transform.childCount);
		}
	}
}
