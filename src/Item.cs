using UnityEngine;

/// <summary>
/// A piece on the board: its kind and the square it stands on.
/// </summary>
public class Item : MonoBehaviour
{
	public Square staySquare;
	public ItemType type;
}
