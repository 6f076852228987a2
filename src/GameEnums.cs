/// <summary>
/// A level goal. The six colours share their values with ItemType and name the sprites "icon-0N".
/// </summary>
public enum MissionType
{
	Score = 0,
	green = 1,
	red = 2,
	yellow = 3,
	brown = 4,
	purple = 5,
	blue = 6,
	ice_bob,
	box_one,
	box_two,
	box_three,
	chick,
	flower,
}

public enum ItemType
{
	green = 1,
	red = 2,
	yellow = 3,
	brown = 4,
	purple = 5,
	blue = 6,
	egg,
	broken_egg,
	chick,
}

/// <summary>
/// A round: Prepare after StartLevel, Ready when the goal banner ends (the runner starts and the
/// state becomes Playing), GameOver when the bean hits a barrier or the window closes.
/// </summary>
public enum GameState
{
	Prepare,
	Ready,
	Playing,
	GameOver,
}

/// <summary>
/// Props; the values are the m_type of the shop's items.
/// </summary>
public enum PropType
{
	DEFAULT = 0,
	SHOVEL = 1,
	MOVES = 2,
	KETTLE = 3,
	MAGIC = 4,
	ROCKET = 5,
}
