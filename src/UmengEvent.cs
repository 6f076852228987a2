/// <summary>
/// Umeng event ids; CUmeng.SendEvt sends the member name.
/// </summary>
public enum UmengEvent
{
	rate,
	gift,
	rank,
	share,
	purchase,
	consume,
	win_stage,
	lose_stage,
	no_moves,
	hero_mode_left_moves,
	show_ad_window,
	show_ad_window_click,
	download_ad_img_fail,
}
