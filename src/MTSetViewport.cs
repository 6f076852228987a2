/*
 * Sets this camera's viewport to the screen rectangle that sourceCamera sees between two world
 * points, and sets its orthographic size to fullSize times that rectangle's height fraction.
 * Setting topLeft or bottomRight recomputes this only when the value changes.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class MTSetViewport : MonoBehaviour 
{
	public Camera sourceCamera = null;
	public float fullSize = 1.0f;

	Vector3 mTopLeft;
	Vector3 mBottomRight;

	Camera mCam;


	public Vector3 topLeft
	{
		set
		{
			if(this.mTopLeft != value)
			{
				this.mTopLeft = value;
				this.SetViewRect ();
			}

		}
		get
		{
			return this.mTopLeft;
		}
		
		
	}
	
	public Vector3 bottomRight
	{
		set
		{
			if(this.mBottomRight != value)
			{
				this.mBottomRight = value;
				this.SetViewRect ();
			}
		}
		get
		{
			return this.mBottomRight;
		}
		
		
	}

	public void SetViewRect()
	{
		mCam = this.camera;
		Vector3 posTopLeft = sourceCamera.WorldToScreenPoint(mTopLeft);
		Vector3 posBottomRight = sourceCamera.WorldToScreenPoint(mBottomRight);
		// Screen pixels become viewport fractions; e.g. with a width of 1000, top-left x 250 and
		// bottom-right x 750 give x 0.25 and width 0.5.
		Rect rect = new Rect (posTopLeft.x/Screen.width, posBottomRight.y/Screen.height, 
		                      (posBottomRight.x - posTopLeft.x)/Screen.width, (posTopLeft.y - posBottomRight.y)/Screen.height); 
		float fullSizeHeight = fullSize * rect.height;

		if (rect != mCam.rect)
		{
			mCam.rect = rect;
		}
		
		if (mCam.orthographicSize != fullSizeHeight)
		{
			mCam.orthographicSize = fullSizeHeight;
		}
	}
}
