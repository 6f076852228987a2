using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiToolsTests
	{
		static GameObject Child(GameObject parent, string name, float x, params Type[] components)
		{
			GameObject go = Host.CreateStartObject(name, components);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, 0, 0);
			return go;
		}

		// The paging buttons of a window: each button's rule, and the page written back to the label.
		[Theory]
		[InlineData("2", "next_page_button", 5, 3)]
		[InlineData("5", "next_page_button", 5, 5)]
		[InlineData("", "forward_page_button", 5, 1)]
		[InlineData("9", "go_page_button", 5, 5)]
		[InlineData("", "go_page_button", 5, 1)]
		[InlineData("3", "last_page_button", 0, 1)]
		[InlineData("4", "first_page_button", 5, 1)]
		public void PageButtonsMoveWithinPages(string shown, string button, int maxPage, int page)
		{
			Host.Reset(GameStart.DataPath);
			GameObject window = Host.CreateStartObject("list_uiwindow", typeof(MTUIWindowRoot));
			UILabel label = Child(window, "page_insert_label", 0, typeof(UILabel)).GetComponent<UILabel>();
			label.text = shown;

			Assert.Equal(page, window.GetComponent<MTUIWindowRoot>().HandlePageButton(window.transform, button, maxPage));
			Assert.Equal(page.ToString(), label.text);
		}

		// A progress bar fills an equal share for each milestone and puts a labelled thumb at each inner one.
		[Fact]
		public void ProgressFillsByMilestones()
		{
			Host.Reset(GameStart.DataPath);
			GameObject bar = Host.CreateStartObject("progress", typeof(UISlider), typeof(MTMyProgress));
			UILabel value = Child(bar, "exp_value", 0, typeof(UILabel)).GetComponent<UILabel>();
			Child(bar, "first_thumb", 0);
			UILabel last = Child(Child(bar, "last_thumb", 400), "label", 0, typeof(UILabel)).GetComponent<UILabel>();

			bar.GetComponent<MTMyProgress>().InitProgress(new List<int> { 10, 20 }, 30, 15);

			Assert.Equal(0.75f, bar.GetComponent<UISlider>().sliderValue, 3);
			Assert.Equal("15", value.text);
			Assert.Equal("20", last.text);
			Transform thumb = NGUITools.GetTrans(bar.transform, "progress_thumb(Clone)");
			Assert.Equal(200f, thumb.localPosition.x, 3);
			Assert.Equal("10", NGUITools.GetTrans(thumb, "label").GetComponent<UILabel>().text);
		}

		// A bar drawn again, with fewer milestones and then with more, has a thumb at each inner milestone.
		[Fact]
		public void ProgressRedrawnKeepsEveryThumb()
		{
			Host.Reset(GameStart.DataPath);
			GameObject bar = Host.CreateStartObject("progress", typeof(UISlider), typeof(MTMyProgress));
			Child(bar, "first_thumb", 0);
			Child(bar, "last_thumb", 400);
			MTMyProgress progress = bar.GetComponent<MTMyProgress>();

			progress.InitProgress(new List<int> { 10, 20, 30 }, 30, 0);
			progress.InitProgress(new List<int> { 10, 20 }, 30, 0);
			progress.InitProgress(new List<int> { 10, 20, 30, 40 }, 40, 0);

			List<float> shown = new List<float>();
			foreach (Transform child in bar.transform)
				if (child.name.Contains("progress_thumb") && child.gameObject.activeSelf) shown.Add(child.localPosition.x);
			Assert.Equal(new List<float> { 100, 200, 300 }, shown);
		}

		// A list of several prefabs puts each block below the whole rows of the blocks before it; after a
		// reset it takes the free items in turn and hides the rest, and an empty block leaves the list shown.
		[Fact]
		public void ListBlocksStackAndReuseItems()
		{
			GameStart.Run();
			GameObject window = Child(Host.CreateStartObject("ui_root"), "list_uiwindow", 0, typeof(MTUIWindowRoot));
			GameObject panel = Child(window, "panel", 0);
			GameObject parent = Child(panel, "items", 0);
			MTInstantianObjList list = new MTInstantianObjList();
			list.Init(panel.transform, parent.transform, new List<GameObject> { new GameObject("a_item"), new GameObject("b_item") },
				new List<Vector3> { new Vector3(100, 50, 2), new Vector3(80, 0, 1) });
			List<Transform> items = new List<Transform>();

			list.GopInstantiate(5, ref items, 0, 0);
			list.GopInstantiate(1, ref items, 1, 1);
			Assert.Equal(-300f, items[5].localPosition.y);

			list.GopInstantiate(2, ref items, 0, 0);
			list.GopInstantiate(1, ref items, 0, 1);
			list.GopInstantiate(0, ref items, 1, 2);
			List<Vector3> shown = new List<Vector3>();
			foreach (Transform item in parent.transform)
				if (item.gameObject.activeSelf) shown.Add(item.localPosition);
			Assert.Equal(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(50, 0, 0), new Vector3(0, -100, 0) }, shown);
			Assert.True(Host.Find("panel_scroll_camera") != null);
		}

		// Scroll views of a window whose camera has a pinned depth take the free depths just above it.
		[Fact]
		public void ScrollCamerasOfPinnedWindowTakeFreeDepths()
		{
			GameStart.Run();
			GameObject window = Child(Host.CreateStartObject("ui_root"), "pinned_uiwindow", 0);
			Transform list = Child(window, "list", 0).transform;
			MTCameraQueue queue = MTUIController.mCameraQueue;

			queue.GetCamera(window.transform, true, 20);

			Assert.Equal(21, queue.GetCamera(list).m_camera_depth);
			Assert.Equal(22, queue.GetCamera(list).m_camera_depth);
		}
	}
}
