// Stand-in for NGUI 2: UISprite, a widget showing one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	/// <summary>
	/// Sizes the sprite to its size in the atlas; nothing when the atlas lacks it.
	/// </summary>
	override public void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = (atlas != null) ? atlas.GetSprite(spriteName) : null;
		if (sp != null) cachedTransform.localScale = new Vector3(sp.width, sp.height, 1f);
	}
}
