// Stand-in for NGUI 2: UIDragCamera, marks an object that drags a UIDraggableCamera.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
