using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		// Job 1: the start object brings up the main menu with the daily bonus over it.
		[Fact]
		public void StartShowsMainMenuAndDailyBonus()
		{
			GameStart.Run();

			Assert.True(MTUIController.mHasInitSuc);
			Assert.True(GameStart.IsShown(EnumUIWindow.main_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.dailybonus_uiwindow));
			Assert.False(MTProtocol.Constants.WITH_ADMOB);
		}
	}
}
