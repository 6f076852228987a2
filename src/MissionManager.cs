using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress of the current round: the score and one Mission for each goal of the level, its
/// amount counting up from 0.
/// </summary>
public class MissionManager : MonoBehaviour
{
	public static MissionManager Instance = null;

	public List<Mission> missionScores = new List<Mission>();
	private int mScore = 0;

	void Awake()
	{
		Instance = this;
	}

	public void StartMissions(List<Mission> levelMissions)
	{
		missionScores = new List<Mission>();
		for (int i = 0; i < levelMissions.Count; i++)
		{
			missionScores.Add(new Mission(0, levelMissions[i].type));
		}
		mScore = 0;
	}

	// Not named AddScore: collider's AddScore message to the window root must reach GamePlay only.
	public void AddPoints(int score)
	{
		mScore += score;
		for (int i = 0; i < missionScores.Count; i++)
		{
			if (missionScores[i].type == MissionType.Score)
				missionScores[i].amount += score;
		}
	}

	public int GetScore()
	{
		return mScore;
	}

	/// <summary>
	/// The boxes broken so far: the amounts of the box missions (none in a runner level).
	/// </summary>
	public int GetIce()
	{
		int ice = 0;
		for (int i = 0; i < missionScores.Count; i++)
		{
			MissionType type = missionScores[i].type;
			if (type == MissionType.box_one || type == MissionType.box_two || type == MissionType.box_three)
				ice += missionScores[i].amount;
		}
		return ice;
	}
}
