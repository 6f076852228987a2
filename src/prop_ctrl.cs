using UnityEngine;

/// <summary>
/// A prop icon of the bottom bar.
/// </summary>
public class prop_ctrl : MonoBehaviour
{
	public void UpdateLocalPosition()
	{
	}
}
