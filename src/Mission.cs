/// <summary>
/// Holds a mission's target amount and type; starLevelNum is a shared three-slot array.
/// </summary>
public class Mission
{
    public int amount;
    public MissionType type = MissionType.Score;
    public Mission(int pAmount, MissionType missionType)
    {
        amount = pAmount;
        type = missionType;
    }

    public static int[] starLevelNum = new int[3];
}
