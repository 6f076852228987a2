/*
 * Runs the shop window. It has a coin tab, where coin packs are bought for real money through
 * COpenIAB, and a props tab, where held coins are spent on props. InitWindow does one-time setup
 * (widget lookup, row prefabs, tab and button groups, purchase event handlers) and then shows the
 * tab chosen by status, while SetupValue keeps refreshing the held-item counters. Clicks arrive
 * through OnHandleUIObject, which finds the product from the row index that InitBuyCoin or
 * InitBuyProps wrote into each row's name. The coin product picked last is kept in iap so that
 * BuySuccess knows how many coins to credit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MTProtocol;

public class MTIapWindowHandle : MTUIWindowRoot {
    private GameObject mItemPrefab = null;

    private string mItemName = "iap_item";

    /// <summary>
    /// Row list for the coin tab; InitBuyCoin asks it for one transform per coin product.
    /// </summary>
    private MTInstantianObjList mCoinObjList = new MTInstantianObjList();
    /// <summary>
    /// Row list for the props tab, filled the same way by InitBuyProps.
    /// </summary>
    private MTInstantianObjList mHammerObjList = new MTInstantianObjList();
	private MTInstantianObjList mMovesObjList = new MTInstantianObjList();

    private GameObject mCoinPrefab = null;
    private GameObject mHammerPrefab= null;
    private GameObject mMovesPrefab = null;
    private string mCoinItemName = "buy_coin_item";
    private string mHammerItemName = "buy_hammer_item";
    private string mMovesItemName = "buy_moves_item";

    private Vector3 mGroupPos = Vector3.one;

    /// <summary>
    /// Status passed to the last InitWindow that showed the shop; SortByProp reads it as the prop
    /// type to list first.
    /// </summary>
    private int mStatus = 0;

    /// <summary>
    /// Coin product of the last pressed coin row; BuySuccess credits its m_buy_num rather than
    /// looking the product up from the purchase it receives.
    /// </summary>
    private IapProduct iap = default(IapProduct);
    private MTTabGroup mTab = new MTTabGroup();
    private MTButtonGroup mButton = new MTButtonGroup();

    /// <summary>
    /// Names resolved by GetAllTrans into WindowNeedTran on the first InitWindow, including the two
    /// tab buttons and top_group, whose counters SetupValue updates.
    /// </summary>
    private static string[] needAddWidgetObj =
    {
        "purchase_group",
        "coin_root",
            "coin_list",
        "hammer_root",
            "hammer_list",
        "tab_coin",
        "tab_props",
        "top_group",
    };

    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken shop window.
    /// </summary>
    public static MTIapWindowHandle Instance = null;

    void Awake()
    {
        Instance = this;
    }

    public override void InitWindow(bool show_window=true, int status=0)
    {
        // Setup runs only while WindowNeedTran is empty, so once GetAllTrans has filled it, the
        // prefab loading and the four purchase event subscriptions are not repeated on later
        // calls.
        if (WindowNeedTran.Count == 0)
        {
            GetAllTrans(needAddWidgetObj, ref WindowNeedTran);

            mCoinPrefab = LoadUIPrefab(mCoinItemName);
            mHammerPrefab = LoadUIPrefab(mHammerItemName);
            mMovesPrefab = LoadUIPrefab(mMovesItemName);

            mCoinObjList.Init(GetTrans("coin_root"), GetTrans("coin_list"),
                    mCoinPrefab, 100.0f, 0f);
            mHammerObjList.Init(GetTrans("hammer_root"), GetTrans("hammer_list"),
                    mHammerPrefab, 100.0f, 0f);

            mGroupPos = GetTrans("purchase_group").localPosition;

            mTab.AddTab(GetTrans("hammer_root"));
            mTab.AddTab(GetTrans("coin_root"));

            mButton.InitGroup("coin-tab-00", "coin-tab-01", Color.white, Color.white, 1, 1);
            mButton.AddButtonInGroup(GetTrans("tab_coin"));
            mButton.AddButtonInGroup(GetTrans("tab_props"));

            OpenIABEventManager.purchaseSucceededEvent += BuySuccess;
            OpenIABEventManager.purchaseFailedEvent += BuyFailed;
            OpenIABEventManager.consumePurchaseSucceededEvent += ConsumeSuccess;
            OpenIABEventManager.consumePurchaseFailedEvent += ConsumeFailed;

            // A first call that only hides the window returns here after setup, without choosing a
            // tab.
            if (show_window == false)
            {
                NGUITools.SetActive(mCurTran, false);
                return;
            }
        }

        if (show_window == false) {
            NGUITools.SetActive(mCurTran, false);
        }
        else if (show_window == true) {
            // Kept for SortByProp, which InitBuyProps uses when it builds the props list.
            mStatus = status;

            NGUITools.SetActive(mCurTran, true);
            // Status DEFAULT opens the coin tab; any other status opens the props tab, with that
            // prop type sorted first.
            if (status == (int)PropType.DEFAULT)
            {
                mButton.ClickOnObject(GetTrans("tab_coin"), true);
                InitBuyCoin();
            }else
            {
                mButton.ClickOnObject(GetTrans("tab_props"), true);
                InitBuyProps();
            }

            // Cancelling first keeps repeated opens from stacking several SetupValue repeats; the
            // counters then refresh every 0.1 seconds.
            CancelInvoke("SetupValue");
            InvokeRepeating("SetupValue", 0.1f, 0.1f);
        }
    }

    /// <summary>
    /// Name of the last clicked object, read by OnHandleAnimFinish to tell whether the finished
    /// animation followed a close_button press.
    /// </summary>
    private string mLastPressButton = string.Empty;

    public override void OnHandleUIObject(GameObject obj)
    {
        mLastPressButton = obj.name;

        base.OnHandleUIObject(obj);
        MTMusicControl.PlayClickSound(Enum_Music.a_normal_click);

        if (obj.name == "close_button")
        {
            InitWindow(false, 0);
        }else if (obj.name == "tab_coin")
        {
            mButton.ClickOnObject(obj.transform, true);
            InitBuyCoin();
        }else if (obj.name == "tab_props")
        {
            mButton.ClickOnObject(obj.transform, true);
            InitBuyProps();
        }else if (obj.transform.parent.name.Contains("buy_coin_item"))
        {
            // InitBuyCoin names rows index_buy_coin_item, so the text before the first underscore
            // is the index into mCoinList; a row named 2_buy_coin_item buys mCoinList[2].
            int index = Int32.Parse(obj.transform.parent.name.Split('_')[0]);
            iap = mCoinList[index];

            // Only the store purchase is started here; coins are added later, in BuySuccess, when
            // the store reports success.
            COpenIAB.Buy(iap.m_product_id);
        }else if (obj.transform.parent.name.Contains("buy_hammer_item"))
        {
            int hold_coin = CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM);
            int index = Int32.Parse(obj.transform.parent.name.Split('_')[0]);
            IapProduct item = mHammerList[index];
            // Without enough coins no prop is bought and the coin tab opens instead; for example,
            // a price of 50 with 30 coins held switches tabs.
            if (item.m_price > hold_coin) {
                mButton.ClickOnObject(GetTrans("tab_coin"), true);
                InitBuyCoin();
            } else {
                // The counter matching the product type is raised by m_buy_num, and then the price
                // is taken from the coin count.
                int hold_num = 0;
                if ((int)PropType.KETTLE == item.m_type) {
                    hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.KETTLE_NUM);
                    CConfiguration.SetConfig(ConfigurationNameType.KETTLE_NUM, hold_num + item.m_buy_num);
                }else if ((int)PropType.MAGIC == item.m_type) {
                    hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.MAGIC_NUM);
                    CConfiguration.SetConfig(ConfigurationNameType.MAGIC_NUM, hold_num + item.m_buy_num);
                }else if ((int)PropType.MOVES == item.m_type) {
                    hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.MOVES_NUM);
                    CConfiguration.SetConfig(ConfigurationNameType.MOVES_NUM, hold_num + item.m_buy_num);
                }else if ((int)PropType.ROCKET == item.m_type) {
                    hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.ROCKET_NUM);
                    CConfiguration.SetConfig(ConfigurationNameType.ROCKET_NUM, hold_num + item.m_buy_num);
                }else if ((int)PropType.SHOVEL == item.m_type) {
                    hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.SHOVE_NUM);
                    CConfiguration.SetConfig(ConfigurationNameType.SHOVE_NUM, hold_num + item.m_buy_num);
                }
                // With 100 coins held and a price of 40, the stored coin count becomes 60, which
                // SetupValue shows on its next tick.
                CConfiguration.SetConfig(ConfigurationNameType.COIN_NUM, hold_coin - item.m_price);
            }
        }
    }

    public void OnHandleAnimFinish(GameObject obj)
    {
        switch (obj.name)
        {
            case "purchase_group":
                // When the purchase_group animation finishes after close_button was pressed, the
                // shop is hidden and the game window is opened with status 1.
                if (mLastPressButton == "close_button") {
                    InitWindow(false, 0);

                    MTUIController.SetWindowStatus(EnumUIWindow.game_uiwindow, true, 1);
                }
                break;
        }

        // Cleared after every animation, so an old press cannot trigger the close path on a later
        // animation.
        mLastPressButton = string.Empty;
    }


    /// <summary>
    /// Fills the coin tab from CIap.GetCoinProductList and keeps that list in mCoinList, so a
    /// click's parsed row index names the same product; prices get a $ prefix, unlike props prices.
    /// </summary>
    private void InitBuyCoin()
    {
        Transform node = GetTrans("coin_root");

        mTab.SetTab(node);

        List<IapProduct> shop_list = CIap.GetCoinProductList();
        mCoinList = shop_list;
        List<Transform> trans_list = new List<Transform>();

        mCoinObjList.GopInstantiate(shop_list.Count, ref trans_list);

        for (int i = 0; i < shop_list.Count; i++)
        {
            trans_list[i].name = i + "_" + mCoinItemName;

            SetUILabel(GetTrans(trans_list[i], "num"), shop_list[i].m_buy_num);
            SetUILabel(GetTrans(trans_list[i], "price"), "$"+shop_list[i].m_price.ToString());
        }
    }

    /// <summary>
    /// Comparison for List.Sort. Each product gets priority m_type+1, or 1 if its type equals
    /// mStatus, and products sort ascending by priority*6+m_buy_num. For example, a product of the
    /// chosen type with buy count 3 has key 1*6+3 = 9, and a type 2 product with buy count 1 has
    /// key 3*6+1 = 19, so the first comes ahead.
    /// </summary>
    private int SortByProp(IapProduct a, IapProduct b)
    {
        PropType sorted_prop_type = (PropType)mStatus;
        int pri_a = a.m_type+1;
        int pri_b = b.m_type+1;

        if (a.m_type == (int)sorted_prop_type)
        {
            pri_a = 1;
        }

        if (b.m_type == (int)sorted_prop_type)
        {
            pri_b = 1;
        }

        return pri_a * 6 + a.m_buy_num - (pri_b * 6 + b.m_buy_num);
    }

    private List<IapProduct> mCoinList = new List<IapProduct>();
    private List<IapProduct> mHammerList = new List<IapProduct>();

    /// <summary>
    /// Fills the props tab from CIap.GetAllProductList sorted with SortByProp and keeps the sorted
    /// list in mHammerList, so a click's parsed row index names the same product; prices are shown
    /// as plain coin numbers.
    /// </summary>
    private void InitBuyProps()
    {
        Transform node = GetTrans("hammer_root");

        mTab.SetTab(node);

        List<IapProduct> shop_list = CIap.GetAllProductList();
        shop_list.Sort(SortByProp);
        mHammerList = shop_list;
        List<Transform> trans_list = new List<Transform>();
        mHammerObjList.GopInstantiate(shop_list.Count, ref trans_list);

        for (int i = 0; i < shop_list.Count; i++)
        {
            trans_list[i].name = i + "_" + mHammerItemName;

            SetUILabel(GetTrans(trans_list[i], "num"), shop_list[i].m_buy_num);
            SetUILabel(GetTrans(trans_list[i], "price"), shop_list[i].m_price);

            string icon_name = string.Empty;
            // A type not listed below leaves icon_name empty when it is passed to SetSprite.
            switch ((PropType)shop_list[i].m_type)
            {
                case PropType.KETTLE:
                    icon_name = "iconbutton-05";
                    break;
                case PropType.MAGIC:
                    icon_name = "iconbutton-03";
                    break;
                case PropType.MOVES:
                    icon_name = "iconbutton-01";
                    break;
                case PropType.ROCKET:
                    icon_name = "iconbutton-04";
                    break;
                case PropType.SHOVEL:
                    icon_name = "iconbutton-02";
                    break;
            }

            SetSprite(GetTrans(trans_list[i], "icon"), icon_name, 0.5f);
        }
    }

	/// <summary>
	/// Purchase success handler: logs to Umeng, consumes the purchase, adds the m_buy_num of the
	/// last chosen coin product to the stored coins and hides the shop.
	/// </summary>
	private void BuySuccess(OnePF.Purchase purchase)
	{
		CUmeng.SendEvt (UmengEvent.purchase, "success:" + purchase.Sku);
		
		// Consuming lets the same consumable pack be bought again; ConsumeSuccess and
		// ConsumeFailed only log the result.
		COpenIAB.Consume(purchase);
		
		int hold_coin = CConfiguration.GetConfigInt (ConfigurationNameType.COIN_NUM);
		hold_coin += iap.m_buy_num;
		CConfiguration.SetConfig(ConfigurationNameType.COIN_NUM, hold_coin);
		InitWindow (false, 0);
	}

    /// <summary>
    /// Runs every 0.1 seconds once InitWindow starts it, writing the stored coin count and the five
    /// prop counts to labels num1 to num6 under top_group.
    /// </summary>
    private void SetupValue()
    {
        Transform top = GetTrans("top_group");
        int hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM);
        SetUILabel(GetTrans(top, "num1"), hold_num);

        hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.ROCKET_NUM);
        SetUILabel(GetTrans(top, "num2"), hold_num);

        hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.MOVES_NUM);
        SetUILabel(GetTrans(top, "num3"), hold_num);

        hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.SHOVE_NUM);
        SetUILabel(GetTrans(top, "num4"), hold_num);

        hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.KETTLE_NUM);
        SetUILabel(GetTrans(top, "num5"), hold_num);

        hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.MAGIC_NUM);
        SetUILabel(GetTrans(top, "num6"), hold_num);
    }

	/// <summary>
	/// The error code is not used; only the message is sent to Umeng.
	/// </summary>
	private void BuyFailed(int err_code, string error)
	{
		CUmeng.SendEvt (UmengEvent.purchase, "failed:" + error);
	}

	private void ConsumeSuccess(OnePF.Purchase purchase)
	{
		CUmeng.SendEvt (UmengEvent.consume, "success:" + purchase.Sku);
	}

	private void ConsumeFailed(string error)
	{
		CUmeng.SendEvt (UmengEvent.consume, "failed:" + error);
	}

}
