using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The goals of the 100 levels, read once from config/level_data.json: "levels", one line a level
/// in order ("level" is for the reader), each with its missions (type name, amount to reach), the
/// three star thresholds of the score, the moves limit and the props shown in the bottom bar.
/// GetLevelMission makes a level the current one.
/// </summary>
public static class LevelData
{
	class Level
	{
		public List<Mission> missions = new List<Mission>();
		public int[] stars = new int[3];
		public int limit;
		public List<PropType> props = new List<PropType>();
	}

	public static int limitAmount = 0;
	public static List<PropType> showPropList = new List<PropType>();

	private static List<Level> sLevels = null;
	private static Level sCurLevel = null;

	/// <summary>
	/// The goal of that type in the current level, or null when it has none.
	/// </summary>
	public static Mission GetMission(MissionType type)
	{
		if (sCurLevel == null)
			return null;
		for (int i = 0; i < sCurLevel.missions.Count; i++)
		{
			if (sCurLevel.missions[i].type == type)
				return sCurLevel.missions[i];
		}
		return null;
	}

	/// <summary>
	/// Levels count from 1. Returns new Missions holding the amounts to reach, and sets
	/// Mission.starLevelNum, limitAmount and showPropList for the level.
	/// </summary>
	public static List<Mission> GetLevelMission(int level)
	{
		Load();
		sCurLevel = sLevels[level - 1];

		List<Mission> missions = new List<Mission>();
		for (int i = 0; i < sCurLevel.missions.Count; i++)
		{
			missions.Add(new Mission(sCurLevel.missions[i].amount, sCurLevel.missions[i].type));
		}
		for (int i = 0; i < 3; i++)
		{
			Mission.starLevelNum[i] = sCurLevel.stars[i];
		}
		limitAmount = sCurLevel.limit;
		showPropList = new List<PropType>(sCurLevel.props);
		return missions;
	}

	private static void Load()
	{
		if (sLevels != null)
			return;

		TextAsset text = Resources.Load("config/level_data") as TextAsset;
		JsonData levels = JsonMapper.ToObject(text.text)["levels"];
		sLevels = new List<Level>();
		for (int i = 0; i < levels.Count; i++)
		{
			JsonData data = levels[i];
			Level level = new Level();
			for (int j = 0; j < data["missions"].Count; j++)
			{
				JsonData mission = data["missions"][j];
				MissionType type = (MissionType)System.Enum.Parse(typeof(MissionType), (string)mission["type"]);
				level.missions.Add(new Mission((int)mission["amount"], type));
			}
			for (int j = 0; j < 3; j++)
			{
				level.stars[j] = (int)data["stars"][j];
			}
			level.limit = (int)data["limit"];
			for (int j = 0; j < data["props"].Count; j++)
			{
				level.props.Add((PropType)System.Enum.Parse(typeof(PropType), (string)data["props"][j]));
			}
			sLevels.Add(level);
		}
	}
}
