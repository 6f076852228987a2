// Stand-in for NGUI 2: UIWidget, the base of sprites, labels and textures (sized by localScale).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public int depth;
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	// NGUI 2 sizes a widget by its localScale.
	public int width
	{
		get { return Mathf.RoundToInt(cachedTransform.localScale.x); }
		set { Vector3 s = cachedTransform.localScale; s.x = value; cachedTransform.localScale = s; }
	}

	public int height
	{
		get { return Mathf.RoundToInt(cachedTransform.localScale.y); }
		set { Vector3 s = cachedTransform.localScale; s.y = value; cachedTransform.localScale = s; }
	}

	/// <summary>
	/// Rounds the size to whole pixels; sprites take their atlas size instead.
	/// </summary>
	virtual public void MakePixelPerfect()
	{
		Vector3 s = cachedTransform.localScale;
		cachedTransform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
}
