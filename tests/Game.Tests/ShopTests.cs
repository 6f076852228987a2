using MTProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }
		static int Config(ConfigurationNameType name) { return CConfiguration.GetConfigInt(name); }

		// The shop opened from level 1's coin button, holding these coins.
		static void OpenShop(int coins)
		{
			GameStart.Run();
			Host.Click("play_button");
			Host.Click("group1/map_place1");
			CConfiguration.SetConfig(ConfigurationNameType.COIN_NUM, coins);
			Host.Click("coin_button");
		}

		// The coin tab lists the store's coin packs, the props tab the props with their coin prices.
		[Fact]
		public void ShopListsCoinPacksAndProps()
		{
			OpenShop(50);

			Assert.True(GameStart.IsShown(EnumUIWindow.iap_uiwindow));
			Assert.Equal(CIap.GetCoinProductList().Count, Host.Find("coin_list").transform.childCount);
			Assert.Equal("100", Text("0_buy_coin_item/num"));
			Assert.Equal("$1", Text("0_buy_coin_item/price"));
			Assert.Null(Host.Find("hammer_root"));
			Host.Wait(0.2f);
			Assert.Equal("50", Text("top_group/num1"));

			Host.Click("tab_props");
			Assert.Null(Host.Find("coin_root"));
			Assert.Equal(CIap.GetAllProductList().Count, Host.Find("hammer_list").transform.childCount);
			Assert.Equal("1", Text("0_buy_hammer_item/num"));
			Assert.Equal("20", Text("0_buy_hammer_item/price"));
			Assert.Equal("iconbutton-02", Host.Find("0_buy_hammer_item/icon").GetComponent<UISprite>().spriteName);
		}

		// A prop is bought with coins when they are enough; otherwise the coin tab opens.
		[Theory]
		[InlineData(20, 0, 1)]
		[InlineData(19, 19, 0)]
		public void BuyingPropTakesCoinsOrOpensCoinTab(int coins, int coinsLeft, int shovels)
		{
			OpenShop(coins);
			Host.Click("tab_props");
			Host.Click("0_buy_hammer_item/buy_button");

			Assert.Equal(coinsLeft, Config(ConfigurationNameType.COIN_NUM));
			Assert.Equal(shovels, Config(ConfigurationNameType.SHOVE_NUM));
			Assert.Equal(shovels == 0, Host.Find("coin_root") != null);
		}

		// The store answers unpaid unless the test asks it to pay; a paid pack adds its coins and is consumed.
		[Theory]
		[InlineData(false, 10, "Event purchase failed:")]
		[InlineData(true, 610, "Event consume success:coin_pack_2")]
		public void BuyingCoinsGoesThroughStore(bool paid, int coins, string evt)
		{
			OpenShop(10);
			Umeng.Analytics.Events.Clear();
			if (paid) OpenIAB.AnswerNextPurchasePaid();
			Host.Click("1_buy_coin_item/buy_button");

			Assert.Equal(coins, Config(ConfigurationNameType.COIN_NUM));
			Assert.Contains(Umeng.Analytics.Events, e => e.StartsWith(evt));
			Assert.Equal(!paid, GameStart.IsShown(EnumUIWindow.iap_uiwindow));
		}

		// With music and sound off the main music and the click sounds are not played.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void MusicAndSoundFollowSettings(bool on)
		{
			GameStart.Run();
			CConfiguration.SetConfig(ConfigurationNameType.MUSIC_SETTING, on);
			CConfiguration.SetConfig(ConfigurationNameType.SOUND_SETTING, on);
			GameStart.Run(false);
			Host.Click("play_button");

			Assert.Equal(on, GameStart.Log.Contains("[Audio] play main_scene"));
			Assert.Equal(on, GameStart.Log.Contains("[Audio] play a_normal_click"));
		}
	}
}
