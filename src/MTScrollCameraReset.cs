/*
 * Records a camera's local position in Init and restores it in Reset; Init must run first.
 */
using UnityEngine;

public class MTScrollCameraReset
{
	public UIDraggableCamera drag_camera;
	private Vector3 scroll_camera_pos;

	public void Init(Transform camera_obj)
	{
		drag_camera = camera_obj.GetComponent<UIDraggableCamera>();
		scroll_camera_pos = camera_obj.localPosition;
	}

	public void Reset()
	{
		drag_camera.transform.localPosition = this.scroll_camera_pos;
	}

}
