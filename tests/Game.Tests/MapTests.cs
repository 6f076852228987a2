using System.Globalization;
using MTProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		static CameraQueueObj QueueOf(EnumUIWindow window)
		{
			return MTUIController.GetUIWindow(window).GetComponent<MTUIWindowRoot>().mCurQueueObj;
		}

		// Level 22 (page 2, place 2) is the current one; levels 1 and 2 were won with 3 and 1 stars.
		static void OpenMapAtLevel22()
		{
			GameStart.Run();
			CConfiguration.SetConfig(ConfigurationNameType.CUR_STAGE_NUM, 21);
			CMap.SetMapPlace(new MapPlace { m_place_id = 0, m_status = (int)MapPlace.State.PASSED, m_star_num = 3 });
			CMap.SetMapPlace(new MapPlace { m_place_id = 1, m_status = (int)MapPlace.State.PASSED, m_star_num = 1 });
			Host.Click("main_uiwindow/play_button");
		}

		// The map shows CMap's 100 places: passed ones with their stars, the current one open, later ones locked.
		[Fact]
		public void MapShowsPlacesFromCMap()
		{
			OpenMapAtLevel22();

			MTMapPlaceCtrl[] places = MTUIController.GetUIWindow(EnumUIWindow.map_uiwindow).GetComponentsInChildren<MTMapPlaceCtrl>(true);
			Assert.Equal(100, places.Length);
			Assert.NotNull(Host.Find("group1/map_place1/star_group/star3"));
			Assert.NotNull(Host.Find("group1/map_place2/star_group/star1"));
			Assert.Null(Host.Find("group1/map_place2/star_group/star2"));
			Assert.Equal("2", GameStart.Label<UILabel>("group1/map_place2/num_group/num").text);
			Assert.Null(Host.Find("group1/map_place3/star_group/star1"));
			Assert.Equal((int)MapPlace.State.PASSED, Host.Find("group2/map_place1").GetComponent<MTMapPlaceCtrl>().mMapPlace.m_status);
			Assert.Equal((int)MapPlace.State.VALID, Host.Find("group2/map_place2").GetComponent<MTMapPlaceCtrl>().mMapPlace.m_status);
			Assert.Null(Host.Find("group2/map_place2/lock"));
			Assert.Equal("22", GameStart.Label<UILabel>("group2/map_place2/num_group/num").text);
			Assert.NotNull(Host.Find("group2/map_place3/lock"));
			Assert.Null(Host.Find("group2/map_place3/num_group"));
			Assert.NotNull(Host.Find("group5/map_place20/lock"));
		}

		// Clicking an open place opens the level window for it; a locked place does nothing.
		[Fact]
		public void OpenPlaceOpensItsLevelLockedPlaceDoesNothing()
		{
			OpenMapAtLevel22();

			Host.Click("group2/map_place3");
			Assert.True(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.Null(MTUIController.GetUIWindow(EnumUIWindow.game_uiwindow));

			Host.Click("group2/map_place2");
			Assert.False(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.game_uiwindow));
			Assert.Equal(22, MTGameWindowHandle.Instance.mCurLevel);
		}

		// Home on the map returns to the main menu.
		[Fact]
		public void HomeReturnsToMainMenu()
		{
			GameStart.Run();
			Host.Click("main_uiwindow/play_button");

			Host.Click("map_uiwindow/home_button");

			Assert.False(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.main_uiwindow));
		}

		// The ship stands on the current place of the page shown (group 2 for level 26), also where the
		// locale's decimal mark is a comma, and, after a level is passed, moves along the route to the next.
		[Fact]
		public void ShipMovesToCurrentPlace()
		{
			GameStart.Run();
			CConfiguration.SetConfig(ConfigurationNameType.CUR_STAGE_NUM, 25);
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try { Host.Click("main_uiwindow/play_button"); }
			finally { CultureInfo.CurrentCulture = culture; }
			Transform ship = Host.Find("map_group/ship").transform;
			Vector3 place26 = ship.position;
			Assert.Equal(Host.Find("group2/map_place6").transform.position.x, place26.x, 3);
			Assert.Equal(Host.Find("group2/map_place6").transform.position.y, place26.y, 3);
			Host.Click("map_uiwindow/home_button");

			CConfiguration.SetConfig(ConfigurationNameType.CUR_STAGE_NUM, 26);
			Host.Click("main_uiwindow/play_button");
			Host.Step(5);
			Assert.True(ship.position.x < place26.x);
			Host.Wait(3f);
			Assert.Equal(160f, ship.localPosition.x, 2);
		}

		// A window's logic request runs the success callback after a good request, the failure one after a failed one.
		[Fact]
		public void LogicRequestCallsBackByLastResult()
		{
			System.IO.Directory.CreateDirectory(GameStart.AdServerPath);
			System.IO.File.WriteAllText(GameStart.AdServerPath + "ad_json", "{\"apps\":[]}");
			GameStart.Run();
			CAdData.RequestData();
			Host.Wait(1f);
			MTUIWindowRoot main = MTUIController.GetUIWindow(EnumUIWindow.main_uiwindow).GetComponent<MTUIWindowRoot>();
			string got = "";
			main.UILogicMutual(() => got += "ok ", default(MutualType), "a&b", () => got += "failed ");
			Host.Step();

			CNet.m_server_url = "file:///no_such_folder/";
			CAdData.RequestData();
			Host.Wait(1f);
			main.UILogicMutual(() => got += "ok ", default(MutualType), "a&b", () => got += "failed ");
			Host.Step();

			Assert.Equal("ok failed ", got);
		}

		// SetWindowStatus loads a window under the UI panel on first use, once; GetUIWindow finds it.
		[Fact]
		public void WindowIsLoadedOnceOnFirstUse()
		{
			GameStart.Run();
			Assert.Null(MTUIController.GetUIWindow(EnumUIWindow.map_uiwindow));

			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true);
			Transform map = MTUIController.GetUIWindow(EnumUIWindow.map_uiwindow);
			Assert.True(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			Assert.Equal("UIPanel", map.parent.name);

			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, false);
			Assert.False(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true);

			Assert.Same(map, MTUIController.GetUIWindow(EnumUIWindow.map_uiwindow));
			Assert.True(GameStart.IsShown(EnumUIWindow.map_uiwindow));
			int maps = 0;
			for (int i = 0; i < map.parent.childCount; i++)
				if (map.parent.GetChild(i).name == "map_uiwindow") maps++;
			Assert.Equal(1, maps);
		}

		// Each shown window gets its own layer and a camera above the window under it; hiding gives them back.
		[Fact]
		public void ShownWindowsStackCamerasAndHidingReturnsThem()
		{
			GameStart.Run();
			CameraQueueObj main = QueueOf(EnumUIWindow.main_uiwindow);
			CameraQueueObj bonus = QueueOf(EnumUIWindow.dailybonus_uiwindow);

			Assert.NotEqual(main.m_layer, bonus.m_layer);
			Assert.Equal(main.m_layer, MTUIController.GetUIWindow(EnumUIWindow.main_uiwindow).gameObject.layer);
			Assert.Equal(bonus.m_layer, MTUIController.GetUIWindow(EnumUIWindow.dailybonus_uiwindow).gameObject.layer);
			Assert.True(main.m_camera.camera.enabled && bonus.m_camera.camera.enabled);
			Assert.True(bonus.m_camera.camera.depth > main.m_camera.camera.depth);

			MTUIController.SetWindowStatus(EnumUIWindow.dailybonus_uiwindow, false);
			Assert.False(bonus.m_camera.camera.enabled);

			MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true);
			CameraQueueObj map = QueueOf(EnumUIWindow.map_uiwindow);
			Assert.Equal(bonus.m_layer, map.m_layer);
			Assert.True(map.m_camera.camera.enabled);
			Assert.True(map.m_camera.camera.depth > main.m_camera.camera.depth);
		}
	}
}
