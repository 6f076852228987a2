/*
 * Holds a list of tab transforms. SetTab activates only the given tab and deactivates every other
 * one; passing null deactivates all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MTTabGroup  
{
	private List<Transform> TabGroup = new List<Transform>();

	public void AddTab(Transform obj)
	{
		TabGroup.Add (obj);
	}
	public void DelTab(Transform obj)
	{
		TabGroup.Remove (obj);
	}
	public void SetTab(Transform obj)
	{
		for(int Idx = 0; Idx < TabGroup.Count; Idx++)
		{
			if(obj == null || TabGroup[Idx] != obj)
			{
				NGUITools.SetActive(TabGroup[Idx].gameObject, false);
			}
			else
			{
				NGUITools.SetActive(TabGroup[Idx].gameObject, true);
			}
		}
	}
}
