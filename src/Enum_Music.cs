/// <summary>
/// Music and sound clips, each loaded from music/&lt;name&gt;. None and Num bound the real entries.
/// </summary>
public enum Enum_Music
{
	None,
	bg1,
	main_scene,
	a_normal_click,
	add_5moves,
	camera,
	get_star,
	result_star,
	win,
	Num,
}
