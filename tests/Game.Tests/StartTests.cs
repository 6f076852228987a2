using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		// The start object brings up the main menu with the daily bonus over it.
		[Fact]
		public void StartShowsMainMenuAndDailyBonus()
		{
			GameStart.Run();

			Assert.True(MTUIController.mHasInitSuc);
			Assert.True(GameStart.IsShown(EnumUIWindow.main_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
			Assert.False(MTProtocol.Constants.WITH_ADMOB);
		}

		// On an iPhone (a device build keeps WITH_ADMOB): Game Center login, the main window's
		// banner, and the store buttons open the Apple store page.
		[Fact]
		public void IPhoneLogsInToGameCenterShowsBannerAndOpensAppleStore()
		{
			MTProtocol.Constants.WITH_ADMOB = true;
			GameStart.Run(platform: RuntimePlatform.IPhonePlayer);
			Host.Click("main_uiwindow/rate_button");
			MTProtocol.Constants.WITH_ADMOB = false;

			Assert.Contains("[GameCenter] LogIn", GameStart.Log);
			Assert.Contains("[AdMob] banner show", GameStart.Log);
			Assert.Contains("[Application] OpenURL: https://apps.apple.com/", GameStart.Log);
		}
	}
}
