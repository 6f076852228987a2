// Stand-in for NGUI 2: NGUITools, the stock helpers and the game's own additions to it.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// The transform itself when its name matches, else the first descendant of that name (depth first).
	/// </summary>
	static public Transform GetTrans(Transform parent, string name)
	{
		if (parent == null) return null;
		if (parent.name == name) return parent;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform found = GetTrans(parent.GetChild(i), name);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// Adds every descendant whose name contains the text, depth first.
	/// </summary>
	static public void GetContainTrans(Transform parent, string part, ref List<Transform> list)
	{
		if (parent == null) return;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name.Contains(part)) list.Add(child);
			GetContainTrans(child, part, ref list);
		}
	}

	/// <summary>
	/// Activation turns on the object and, as NGUI 2 does under Unity 4, its children only when all of them
	/// are off (then recursively the same way); deactivation turns off the object only.
	/// </summary>
	static public void SetActive(GameObject go, bool state)
	{
		if (go == null) return;

		if (state)
		{
			Transform t = go.transform;
			bool anyOn = false;
			for (int i = 0; i < t.childCount; ++i) anyOn |= t.GetChild(i).gameObject.activeSelf;
			if (!anyOn) for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, true);
		}
		go.SetActive(state);
	}

	static public void SetActive(Transform t, bool state)
	{
		if (t != null) SetActive(t.gameObject, state);
	}

	/// <summary>
	/// Sets the layer of the object and all its descendants.
	/// </summary>
	static public void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;

		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>
	/// The component on the transform itself, or on its first descendant that has one (depth first,
	/// inactive ones included).
	/// </summary>
	static public T GetOneWidget<T>(Transform t) where T : Component
	{
		if (t == null) return null;

		T comp = t.GetComponent<T>();
		if (comp != null) return comp;

		for (int i = 0; i < t.childCount; ++i)
		{
			comp = GetOneWidget<T>(t.GetChild(i));
			if (comp != null) return comp;
		}
		return null;
	}

	static public void SetSysLabel(Transform t, int value)
	{
		UILabel label = GetOneWidget<UILabel>(t);
		if (label != null) label.text = value.ToString();
	}

	static public void SetSprite(Transform t, string spriteName)
	{
		UISprite sprite = GetOneWidget<UISprite>(t);
		if (sprite != null) sprite.spriteName = spriteName;
	}

	/// <summary>
	/// Scales the object to its sprite's atlas size times the factor; nothing when the sprite is not in its atlas.
	/// </summary>
	static public void SetObjAdaptSpriteSize(GameObject go, UISprite sprite, float factor)
	{
		if (go == null || sprite == null || sprite.atlas == null) return;

		UIAtlas.Sprite sp = sprite.atlas.GetSprite(sprite.spriteName);
		if (sp == null) return;
		go.transform.localScale = new Vector3(sp.width * factor, sp.height * factor, 1f);
	}

	static public void SetObjAdaptSpriteSize(Transform t)
	{
		if (t != null) SetObjAdaptSpriteSize(t.gameObject, GetOneWidget<UISprite>(t), 1f);
	}

	/// <summary>
	/// Puts a UI camera's object on the layer and makes the camera draw only that layer.
	/// </summary>
	static public void SetUICameraLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;

		Camera cam = go.GetComponent<Camera>();
		if (cam != null) cam.cullingMask = 1 << layer;
	}

	static public void WriteBinary(string dir, string file, byte[] bytes)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(dir, file), bytes);
	}
}
