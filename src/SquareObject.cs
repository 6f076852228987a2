/*
 * On press, not release, hands this object's Square to MapEditor.Instance.ClickOnSquare when an
 * editor exists.
 */
using UnityEngine;

public class SquareObject : MonoBehaviour {
	public Square squareScript;
	
	void Start () {
	}

    void OnPress(bool isPressed)
    {
        if (isPressed && MapEditor.Instance != null)
        {
            MapEditor.Instance.ClickOnSquare(squareScript);
        }
    }
	
}
