// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position/rotation/scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_position = Vector3.zero;
		internal Quaternion m_rotation = Quaternion.identity;
		internal Vector3 m_scale = Vector3.one;

		internal Transform() { }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == null) value = null;
				if (ReferenceEquals(value, m_parent)) return;
				for (Transform t = value; t != null; t = t.m_parent) if (t == this) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				Attach(value);
				position = p;
				rotation = r;
				if (value != null)
				{
					Vector3 ps = value.lossyScale;
					s = new Vector3(ps.x == 0 ? m_scale.x : s.x / ps.x, ps.y == 0 ? m_scale.y : s.y / ps.y, ps.z == 0 ? m_scale.z : s.z / ps.z);
				}
				m_scale = s;
				PlayerLoop.ActiveChanged(gameObject, was);
			}
		}

		// Re-links without touching local values or lifecycle.
		internal void Attach(Transform parent)
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null) parent.m_children.Add(this);
		}

		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// A descendant by child names joined with '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 localPosition { get { return m_position; } set { m_position = value; } }
		public Quaternion localRotation { get { return m_rotation; } set { m_rotation = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
		public Vector3 localEulerAngles { get { return m_rotation.eulerAngles; } set { m_rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_position : m_parent.TransformPoint(m_position); }
			set { m_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_rotation : m_parent.rotation * m_rotation; }
			set { m_rotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		/// <summary>
		/// Each axis is multiplied up the parent chain without regard to rotation, unlike Unity,
		/// which derives lossyScale from the full world matrix. The result can therefore differ
		/// from Unity's when a rotated ancestor has non-uniform scale.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_position + m_rotation * Vector3.Scale(m_scale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_rotation) * (p - m_position);
			return new Vector3(m_scale.x == 0 ? 0 : v.x / m_scale.x, m_scale.y == 0 ? 0 : v.y / m_scale.y, m_scale.z == 0 ? 0 : v.z / m_scale.z);
		}

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}
	}
}
