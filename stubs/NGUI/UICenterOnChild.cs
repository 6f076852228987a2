// Stand-in for NGUI 2: UICenterOnChild, moves its object so a chosen child sits at the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	/// <summary>
	/// Shifts this transform in x/y so the target ends at (0, 0) of this transform's parent space.
	/// </summary>
	public void CenterOn(Transform target)
	{
		if (target == null) return;

		Transform t = transform;
		Vector3 p = (t.parent != null) ? t.parent.InverseTransformPoint(target.position) : target.position;
		t.localPosition = new Vector3(t.localPosition.x - p.x, t.localPosition.y - p.y, t.localPosition.z);

		if (onCenter != null) onCenter(target.gameObject);
	}
}
