// Stand-in for NGUI 2: UIRoot, scales the UI so manualHeight pixels fill the screen height (2 units).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	void Start()
	{
		if (manualHeight > 0)
		{
			float s = 2f / manualHeight;
			transform.localScale = new Vector3(s, s, s);
		}
	}
}
