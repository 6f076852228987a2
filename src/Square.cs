using UnityEngine;

/// <summary>
/// A cell of the board; a locked one keeps its item in place.
/// </summary>
public class Square : MonoBehaviour
{
	public bool locked = false;

	public bool CanMoveItemOut()
	{
		return !locked;
	}
}
