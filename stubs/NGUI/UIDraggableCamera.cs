// Stand-in for NGUI 2: UIDraggableCamera, a scroll view camera (dragging is not simulated).
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;
}
