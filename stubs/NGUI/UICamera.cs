// Stand-in for NGUI 2: UICamera, the component on UI cameras; keeps them sorted by depth.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Enabled UI cameras, the highest depth first (the order NGUI sends events in).
	static List<UICamera> list = new List<UICamera>();

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		ReSortCamera();
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	static public void ReSortCamera()
	{
		list.RemoveAll(c => c == null || c.camera == null);
		list.Sort((a, b) => b.camera.depth.CompareTo(a.camera.depth));
	}
}
