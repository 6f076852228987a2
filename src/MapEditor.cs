using UnityEngine;

/// <summary>
/// Takes the squares pressed on the board (SquareObject).
/// </summary>
public class MapEditor : MonoBehaviour
{
	public static MapEditor Instance = null;

	public Square selectedSquare;

	void Awake()
	{
		Instance = this;
	}

	public void ClickOnSquare(Square square)
	{
		selectedSquare = square;
	}
}
