using UnityEngine;

/// <summary>
/// The board of the game window. A runner level puts no items on it.
/// </summary>
public class Map : MonoBehaviour
{
	public static Map Instance = null;

	void Awake()
	{
		Instance = this;
	}

	public void RemoveMap()
	{
	}
}
