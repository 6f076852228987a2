// Stand-in for the Unity engine (UnityEngine): Object, the base of all engine objects (null semantics, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the frame (of the next frame when called between frames).
		public static void Destroy(Object obj) { PlayerLoop.Destroy(obj, false); }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_name = original.name + "(Clone)";
				return copy;
			}
			GameObject go = CloneTree(src);
			go.name = src.name + "(Clone)";
			PlayerLoop.RegisterTree(go);
			if (go.activeInHierarchy) PlayerLoop.Activate(go);
			if (original is GameObject) return go;
			return go.m_components[src.m_components.IndexOf((Component)original)];
		}

		// Active scene objects of the type (components on objects active in the hierarchy).
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			if (typeof(T) == typeof(GameObject))
				return PlayerLoop.ActiveComponents(c => c is Transform).ConvertAll(c => c.gameObject as T).ToArray();
			return PlayerLoop.ActiveComponents(c => c is T).ConvertAll(c => c as T).ToArray();
		}

		// Deep copy of a tree without lifecycle: new components by constructor, then serialized fields
		// copied, references into the source tree remapped into the copy.
		internal static GameObject CloneTree(GameObject src)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyObjects(src, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			return copy;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_active_self = src.m_active_self;
			go.layer = src.layer;
			Transform t = go.transform, st = src.transform;
			t.m_position = st.m_position;
			t.m_rotation = st.m_rotation;
			t.m_scale = st.m_scale;
			if (parent != null) t.Attach(parent);
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				map[c] = n;
			}
			foreach (Transform child in st.m_children) CopyObjects(child.gameObject, t, map);
			return go;
		}

		// Script types copy public and [SerializeField] fields; the engine's own types (namespace
		// UnityEngine) copy all their fields. [NonSerialized] and readonly fields are never copied.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					object v;
					if (CopyValue(f.FieldType, f.GetValue(src), map, out v)) f.SetValue(dst, v);
				}
			}
		}

		static bool Copyable(Type t) { return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t); }

		static bool CopyValue(Type type, object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (Copyable(type))
			{
				object r;
				if (v is Object && map.TryGetValue(v, out r)) result = r;
				return true;
			}
			Type e = ListElementType(type);
			if (e == null || !Copyable(e)) return false;
			if (v == null) return true;
			IList items = (IList)v;
			object[] copies = new object[items.Count];
			for (int i = 0; i < copies.Length; i++) CopyValue(e, items[i], map, out copies[i]);
			result = NewList(type, e, copies);
			return true;
		}

		// The element type of T[] or List<T>; null for any other type.
		internal static Type ListElementType(Type type)
		{
			if (type.IsArray) return type.GetElementType();
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		}

		// A new T[] or List<T> (the given type, of that element type) holding the items in order.
		internal static IList NewList(Type type, Type element, object[] items)
		{
			IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < items.Length; i++)
				if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
			return list;
		}
	}
}
