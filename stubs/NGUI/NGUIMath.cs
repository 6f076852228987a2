// Stand-in for NGUI 2: NGUIMath, the bounds of the widgets below a transform.
using UnityEngine;

static public class NGUIMath
{
	/// <summary>
	/// World-space bounds of every widget under the transform (itself included). A widget covers a
	/// unit square in its own space, placed by its pivot, so its size is its localScale.
	/// </summary>
	static public Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return Calculate(trans, null, trans.position);
	}

	/// <summary>
	/// The same bounds in the transform's own local space.
	/// </summary>
	static public Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return Calculate(trans, trans, Vector3.zero);
	}

	static Bounds Calculate(Transform trans, Transform relativeTo, Vector3 empty)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(empty, Vector3.zero);

		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		for (int i = 0; i < widgets.Length; ++i)
		{
			Vector2 offset = PivotOffset(widgets[i].pivot);
			Transform wt = widgets[i].cachedTransform;

			for (int c = 0; c < 4; ++c)
			{
				Vector3 corner = new Vector3(offset.x + (c & 1), offset.y - (c >> 1), 0f);
				Vector3 p = wt.TransformPoint(corner);
				if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	// Top-left corner of the unit square relative to the widget's pivot.
	static Vector2 PivotOffset(UIWidget.Pivot pivot)
	{
		int i = (int)pivot;
		return new Vector2(-0.5f * (i % 3), 0.5f * (i / 3));
	}
}
