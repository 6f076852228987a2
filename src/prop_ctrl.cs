using UnityEngine;

/// <summary>
/// A prop icon of the bottom bar; its home is where it rests once the bar has moved in.
/// </summary>
public class prop_ctrl : MonoBehaviour
{
	public Vector3 mHomePos;

	public void UpdateLocalPosition()
	{
		mHomePos = transform.localPosition;
	}
}
