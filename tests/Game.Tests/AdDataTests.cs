using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdDataTests
	{
		static string Server { get { return GameStart.AdServerPath; } }
		static string Saved(string file) { return Path.Combine(GameStart.DataPath, file); }

		// One app of ad_json; its images are asked for at file:// urls in the ad server folder.
		static string App(int icon, int full, int showFull, int order)
		{
			return "{\"icon_id\":" + icon + ",\"icon_url\":\"file://" + Server + "img" + icon + ".png\",\"full_id\":" + full
				+ ",\"full_url\":\"file://" + Server + "img" + full + ".png\",\"show_full\":" + showFull + ",\"name\":\"app"
				+ icon + "\",\"order\":" + order + ",\"dl_url\":\"market://" + icon + "\"}";
		}

		static void Serve(params string[] apps)
		{
			Directory.CreateDirectory(Server);
			foreach (string f in Directory.GetFiles(Server)) File.Delete(f);
			File.WriteAllText(Server + "ad_json", "{\"apps\":[" + string.Join(",", apps) + "]}");
		}

		// A new process: CAdData starts (and queues its request) once a process. The first Run sets the data folder.
		static void StartNewProcess()
		{
			GameStart.Run();
			CAdData.mInitFinish = false;
			GameStart.Run();
		}

		// On start ad_json is fetched from the ad server, saved, parsed; icons and shown full images are saved as <id>.png.
		[Fact]
		public void StartFetchesAdDataAndDownloadsImages()
		{
			Serve(App(11, 21, 1, 2), App(12, 22, 0, 1));
			byte[] icon = new Texture2D(3, 3).EncodeToPNG(), full = new Texture2D(9, 6).EncodeToPNG();
			File.WriteAllBytes(Server + "img11.png", icon);
			File.WriteAllBytes(Server + "img12.png", icon);
			File.WriteAllBytes(Server + "img21.png", full);
			File.WriteAllBytes(Server + "img22.png", full);

			StartNewProcess();
			Host.Wait(3f);

			Assert.Equal(File.ReadAllText(Server + "ad_json"), File.ReadAllText(Saved("ad_json.txt")));
			Assert.Equal(icon, File.ReadAllBytes(Saved("11.png")));
			Assert.Equal(icon, File.ReadAllBytes(Saved("12.png")));
			Assert.Equal(full, File.ReadAllBytes(Saved("21.png")));
			Assert.False(File.Exists(Saved("22.png")));
			var items = CAdData.GetAdItems();
			Assert.Equal(new[] { 12, 11 }, items.Select(i => i.m_icon_id));
			Assert.True(items[1].m_show_full);
			Assert.Equal("market://11", items[1].m_download_url);
		}

		// An image that cannot be had is tried three times, the third failure goes to Umeng, then no more tries.
		[Fact]
		public void MissingImageIsTriedThreeTimesAndReportedOnce()
		{
			Serve(App(13, 23, 0, 1));
			Umeng.Analytics.Events.Clear();

			StartNewProcess();
			Host.Wait(12f);

			Assert.Equal(3, Regex.Matches(GameStart.Log, "getAppIcon\\(\\):file://\\S*img13.png").Count);
			Assert.Single(Umeng.Analytics.Events, e => e == "Event download_ad_img_fail 13");
			Assert.False(File.Exists(Saved("13.png")));
		}

		// On resume the ad data is asked for again only after four hours.
		[Fact]
		public void ResumeAsksForAdDataAgainOnlyAfterFourHours()
		{
			Serve(App(14, 24, 0, 1));
			StartNewProcess();
			Host.Wait(1f);
			Serve(App(15, 25, 0, 1));

			Host.Skip(4 * 3600 - 10);
			Host.Pause(true);
			Host.Pause(false);
			Host.Wait(1f);
			Assert.Contains("app14", File.ReadAllText(Saved("ad_json.txt")));

			Host.Skip(20);
			Host.Pause(false);
			Host.Wait(1f);
			Assert.Contains("app15", File.ReadAllText(Saved("ad_json.txt")));
			Assert.Equal(15, CAdData.GetAdItems(true)[0].m_icon_id);
		}

		// Fewer shows first, then order; without raw, apps with no icon on disk are skipped and
		// show_full is cleared when the full image is missing; raw keeps both.
		[Fact]
		public void AdItemsSortByShowsThenOrderAndSkipMissingImagesUnlessRaw()
		{
			GameStart.Run();
			CAdData.sData = new JSONObject("{\"apps\":[" + App(1, 51, 1, 5) + ",null," + App(2, 52, 0, 1) + ","
				+ App(3, 53, 1, 3) + "," + App(4, 54, 0, 0) + "]}");
			CAdData.sRecommend = new JSONObject("{\"2\":1}");
			foreach (int id in new[] { 1, 2, 3, 51 }) File.WriteAllBytes(Saved(id + ".png"), new Texture2D(2, 2).EncodeToPNG());

			var shown = CAdData.GetAdItems(false);
			Assert.Equal(new[] { 3, 1, 2 }, shown.Select(i => i.m_icon_id));
			Assert.Equal(new[] { false, true, false }, shown.Select(i => i.m_show_full));
			Assert.Equal(1, shown[2].m_recommend_times);

			var raw = CAdData.GetAdItems(true);
			Assert.Equal(new[] { 4, 3, 1, 2 }, raw.Select(i => i.m_icon_id));
			Assert.True(raw[1].m_show_full);
		}
	}
}
