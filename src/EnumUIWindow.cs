/// <summary>
/// The windows MTUIController loads; each name is also the window's view under ui_window/ and its
/// key in the window table.
/// </summary>
public enum EnumUIWindow
{
	main_uiwindow,
	map_uiwindow,
	game_uiwindow,
	dailybonus_uiwindow,
	iap_uiwindow,
	exit_uiwindow,
}

/// <summary>
/// The value indexes MTUIController.sPrefabFilePath: UI_IPHONE4 gives "ui_iphone", UI_IPAD "ui_ipad".
/// </summary>
public enum MTPrefabType
{
	UI_IPHONE4 = 3,
	UI_IPAD = 4,
}

/// <summary>
/// The kind of request MTUIController.LogicMutualSync pairs with its callbacks.
/// </summary>
public enum MutualType
{
}

/// <summary>
/// Which UI camera a scroll list belongs to (MTInstantianObjList.main_ui_camera_tag).
/// </summary>
public enum EnumUICameraTag
{
}
