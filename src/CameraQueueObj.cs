using UnityEngine;

/// <summary>
/// One entry of MTCameraQueue: the window it serves, its camera (null for a scroll view entry),
/// that camera's depth and the layer it renders.
/// </summary>
public class CameraQueueObj
{
	public Transform m_uiwindow;
	public Transform m_camera;
	public int m_camera_depth;
	public int m_layer;
	// A pinned depth; later windows are stacked without counting it.
	public bool m_is_static_layer;
}
