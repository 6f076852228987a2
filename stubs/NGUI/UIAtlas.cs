// Stand-in for NGUI 2: UIAtlas, the named sprites of an atlas with their pixel sizes.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public float width;
		public float height;

		/// <summary>
		/// "name:width:height", as views write it.
		/// </summary>
		static public Sprite Parse(string s)
		{
			string[] parts = s.Split(':');
			Sprite sp = new Sprite();
			sp.name = parts[0];
			sp.width = float.Parse(parts[1], CultureInfo.InvariantCulture);
			sp.height = float.Parse(parts[2], CultureInfo.InvariantCulture);
			return sp;
		}
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; ++i)
			if (spriteList[i].name == name) return spriteList[i];
		return null;
	}

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		for (int i = 0; i < spriteList.Count; ++i) list.Add(spriteList[i].name);
		return list;
	}
}
