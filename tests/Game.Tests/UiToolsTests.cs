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

		// Job 13: the paging buttons of a window: each button's rule, and the page written back to the label.
		[Theory]
		[InlineData("2", "next_page_button", 5, 3)]
		[InlineData("5", "next_page_button", 5, 5)]
		[InlineData("", "forward_page_button", 5, 1)]
		[InlineData("9", "go_page_button", 5, 5)]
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

		// Job 13: a progress bar fills an equal share for each milestone and puts a labelled thumb at each inner one.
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
	}
}
