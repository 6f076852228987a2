// Stand-in for the Unity engine (UnityEngine): Resources (file assets and the view loader) and TextAsset.
/*
 * Resources.Load(path) looks in <AppContext.BaseDirectory>/Resources/ for path + the first of these extensions:
 *   .view -> GameObject (a prefab asset)    .txt / .json -> TextAsset (text, bytes)
 *   .png  -> Texture2D (size from header)   .wav -> AudioClip (name, length from header)
 * and returns null when none exists. Assets are cached (the same object each call) until UnloadAsset or
 * Host.Reset. An asset's name is the file name without extension (a view's: its root line's name). Assets get no lifecycle messages;
 * Object.Instantiate makes scene objects of them.
 *
 * A .view file holds one GameObject a line, two spaces of indent per child level, exactly one root line
 * at indent 0. Blank lines and lines starting with '#' are skipped. A line:
 *     <name>[!] [key=value ...] [| <Component> [field=value ...]] [| <Component> ...]
 *   '!' right after the name: the object is inactive (activeSelf false); without it the object is active.
 *   Object keys: pos=x,y,z (localPosition)  scale=x,y,z (localScale)  from=<resource path>: the object
 *     starts as a copy of that view's root, with its components and children; the line's name, keys,
 *     components and children then apply on top: a listed component type the copy already has gets its
 *     fields set (else it is added), and a child line without from= whose name matches a child of the
 *     copy applies on top of that child.
 *   ' | ' separates components, given by short class name (game types in the global namespace first,
 *     then UnityEngine, then other namespaces). Transform is implicit and never listed.
 *   field=value: a field or settable property of that name, any access modifier, on the type or its bases.
 *     Values are set after the whole view is built, parsed by the member's type:
 *     string: the token, or "quoted text with spaces" (\" and \n escapes; quotes work in any value)
 *     int, long, float, double, bool: invariant culture; enums by member name
 *     Vector2/3, Color, Rect (any struct with a constructor of N floats): comma-separated numbers 1,2,3
 *     @ is the view's root, @a/b/c a path below it (child names joined by '/'): a GameObject member gets
 *       that object, Transform its transform, another Component type GetComponent of that type on it
 *     $path: Resources.Load(path); a Component-typed member gets GetComponent of that type on the loaded
 *       GameObject
 *     T[] and List<T>: elements separated by ';'
 *     any other type: its public static T Parse(string) (e.g. Animation clips=open:0.5:HandleAnimFinish;idle:1)
 * Errors in a view throw an exception naming the file and line.
 * Example:
 *     # a button
 *     play_button pos=0,-120,0 | BoxCollider size=200,80,1 | UIButtonMessage target=@ functionName=OnHandleUIObject
 *       bg | UISprite atlas=$Atlas/GameAtlas spriteName=button-00 depth=2
 *       label | UILabel text="Play" depth=3
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_extensions = { ".view", ".txt", ".json", ".png", ".wav" };

		public static Object Load(string path)
		{
			Object asset;
			if (s_cache.TryGetValue(path, out asset) && asset != null) return asset;
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in s_extensions)
			{
				string file = Path.Combine(root, path + ext);
				if (!File.Exists(file)) continue;
				if (ext == ".view") asset = new ViewReader(path).Read(File.ReadAllLines(file));
				else
				{
					string name = Path.GetFileName(path);
					byte[] bytes = File.ReadAllBytes(file);
					if (ext == ".png")
					{
						Texture2D t = new Texture2D(2, 2);
						t.LoadImage(bytes);
						asset = t;
					}
					else if (ext == ".wav") asset = AudioClip.FromWav(name, bytes);
					else asset = new TextAsset(bytes);
					asset.name = name;
				}
				s_cache[path] = asset;
				return asset;
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in s_cache)
				if (ReferenceEquals(pair.Value, assetToUnload)) { s_cache.Remove(pair.Key); break; }
		}

		internal static void Clear() { s_cache.Clear(); }

		// Builds one view: objects first, then the member values (so references may point anywhere in it).
		class ViewReader
		{
			string m_path;
			int m_line;
			GameObject m_root;
			List<Action> m_sets = new List<Action>();

			public ViewReader(string path) { m_path = path; }

			Exception Error(string message) { return new FormatException(m_path + ".view:" + m_line + ": " + message); }

			public GameObject Read(string[] lines)
			{
				List<Transform> stack = new List<Transform>();
				HashSet<GameObject> made = new HashSet<GameObject>();
				for (m_line = 1; m_line <= lines.Length; m_line++)
				{
					string line = lines[m_line - 1];
					string body = line.TrimStart(' ');
					if (body.Trim().Length == 0 || body.StartsWith("#")) continue;
					int indent = line.Length - body.Length;
					if (indent % 2 != 0 || indent / 2 > stack.Count || (indent > 0) != (m_root != null) || body[0] == '\t')
						throw Error("bad indent, or not exactly one root line");
					stack.RemoveRange(indent / 2, stack.Count - indent / 2);
					Transform parent = stack.Count > 0 ? stack[stack.Count - 1] : null;
					GameObject go = ReadLine(Tokenize(body.TrimEnd()), parent, made);
					if (m_root == null) m_root = go;
					stack.Add(go.transform);
				}
				m_line = 0;
				if (m_root == null) throw Error("no root line");
				foreach (Action set in m_sets) set();
				return m_root;
			}

			GameObject ReadLine(List<string> tokens, Transform parent, HashSet<GameObject> made)
			{
				string name = Unquote(tokens[0]);
				bool inactive = name.EndsWith("!");
				if (inactive) name = name.Substring(0, name.Length - 1);
				int i = 1;
				string from = null;
				for (int k = 1; k < tokens.Count && tokens[k] != "|"; k++) if (tokens[k].StartsWith("from=")) from = Unquote(tokens[k].Substring(5));

				GameObject go = null;
				if (from != null)
				{
					GameObject src = Load(from) as GameObject;
					if (src == null) throw Error("from=" + from + " is not a view");
					go = Object.CloneTree(src);
				}
				else if (parent != null)
					foreach (Transform c in parent.m_children) if (c.name == name && !made.Contains(c.gameObject)) { go = c.gameObject; break; }
				bool copied = go != null;
				if (go == null) go = new GameObject(name, true);
				made.Add(go);
				go.name = name;
				go.m_active_self = !inactive;
				if (!ReferenceEquals(go.transform.m_parent, parent)) go.transform.Attach(parent);

				for (; i < tokens.Count && tokens[i] != "|"; i++)
				{
					string key, value;
					Split(tokens[i], out key, out value);
					switch (key)
					{
						case "pos": go.transform.m_position = (Vector3)Parse(typeof(Vector3), value); break;
						case "scale": go.transform.m_scale = (Vector3)Parse(typeof(Vector3), value); break;
						case "from": break;
						default: throw Error("unknown object key " + key);
					}
				}
				while (i < tokens.Count)
				{
					i++;
					if (i >= tokens.Count || tokens[i] == "|") throw Error("missing component name after |");
					Type type = ComponentType(tokens[i]);
					Component comp = copied ? go.GetComponent(type) : null;
					if (comp == null || comp.GetType() != type) comp = go.AddComponent(type);
					for (i++; i < tokens.Count && tokens[i] != "|"; i++)
					{
						string key, value;
						Split(tokens[i], out key, out value);
						int line = m_line;
						Component target = comp;
						m_sets.Add(() => { m_line = line; SetMember(target, key, value); });
					}
				}
				return go;
			}

			void Split(string token, out string key, out string value)
			{
				int eq = token.IndexOf('=');
				if (eq <= 0) throw Error("expected key=value, got " + token);
				key = token.Substring(0, eq);
				value = token.Substring(eq + 1);
			}

			Type ComponentType(string name)
			{
				Type type = FindComponentType(name);
				if (type == null || type == typeof(Transform)) throw Error("unknown component type " + name);
				return type;
			}

			void SetMember(object target, string key, string value)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = target.GetType(); t != null; t = t.BaseType)
				{
					PropertyInfo p = t.GetProperty(key, flags);
					if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
					{
						p.SetValue(target, Parse(p.PropertyType, value));
						return;
					}
					FieldInfo f = t.GetField(key, flags);
					if (f != null)
					{
						f.SetValue(target, Parse(f.FieldType, value));
						return;
					}
				}
				throw Error(target.GetType().Name + " has no field or settable property " + key);
			}

			object Parse(Type type, string raw)
			{
				if (type == typeof(string)) return Unquote(raw);
				Type element = Object.ListElementType(type);
				if (element != null) return Object.NewList(type, element, SplitOutsideQuotes(raw, ';').ConvertAll(p => Parse(element, p)).ToArray());
				string v = Unquote(raw);
				try
				{
					if (type.IsEnum) return Enum.Parse(type, v);
					if (type == typeof(bool)) return bool.Parse(v);
					if (type.IsPrimitive) return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
					if (typeof(Object).IsAssignableFrom(type) && (v.StartsWith("@") || v.StartsWith("$"))) return Reference(type, v);
					MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
					if (parse != null && type.IsAssignableFrom(parse.ReturnType)) return parse.Invoke(null, new object[] { v });
					if (type.IsValueType)
					{
						string[] nums = v.Split(',');
						object[] args = new object[nums.Length];
						Type[] types = new Type[nums.Length];
						for (int k = 0; k < nums.Length; k++)
						{
							args[k] = float.Parse(nums[k], CultureInfo.InvariantCulture);
							types[k] = typeof(float);
						}
						ConstructorInfo ctor = type.GetConstructor(types);
						if (ctor != null) return ctor.Invoke(args);
					}
				}
				catch (Exception e) when (!(e is FormatException && e.Message.StartsWith(m_path)))
				{
					throw Error("cannot read '" + v + "' as " + type.Name + ": " + (e.InnerException ?? e).Message);
				}
				throw Error("cannot read '" + v + "' as " + type.Name);
			}

			object Reference(Type type, string v)
			{
				GameObject go;
				if (v.StartsWith("$"))
				{
					Object asset = Load(v.Substring(1));
					if (asset == null) throw Error("no resource " + v.Substring(1));
					go = asset as GameObject;
					if (go == null)
					{
						if (!type.IsInstanceOfType(asset)) throw Error(v + " is a " + asset.GetType().Name + ", not a " + type.Name);
						return asset;
					}
				}
				else
				{
					Transform t = v == "@" ? m_root.transform : m_root.transform.Find(v.Substring(1));
					if (t == null) throw Error("no object " + v + " in this view");
					go = t.gameObject;
				}
				if (type.IsAssignableFrom(typeof(GameObject))) return go;
				Component c = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
				if (c == null) throw Error(v + " has no " + type.Name);
				return c;
			}
		}

		// Tokens split on spaces outside double quotes; quotes are kept (Unquote removes them).
		static List<string> Tokenize(string s)
		{
			List<string> tokens = SplitOutsideQuotes(s, ' ');
			tokens.RemoveAll(t => t.Length == 0);
			return tokens;
		}

		static List<string> SplitOutsideQuotes(string s, char separator)
		{
			List<string> parts = new List<string>();
			bool quoted = false;
			int start = 0;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && quoted) i++;
				else if (s[i] == '"') quoted = !quoted;
				else if (s[i] == separator && !quoted)
				{
					parts.Add(s.Substring(start, i - start));
					start = i + 1;
				}
			}
			parts.Add(s.Substring(start));
			if (parts.Count == 1 && parts[0].Length == 0 && separator == ';') parts.Clear();
			return parts;
		}

		static string Unquote(string s)
		{
			if (s.IndexOf('"') < 0) return s;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '"') continue;
				if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 'n' ? '\n' : s[i]); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static bool s_loaded_references;

		// A component type by short name: global namespace first, then UnityEngine, then the rest.
		static Type FindComponentType(string name)
		{
			Type best;
			if (s_types.TryGetValue(name, out best)) return best;
			int rank = 3;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) continue;
					int r = t.Namespace == null ? 0 : t.Namespace == "UnityEngine" ? 1 : 2;
					if (r < rank) { rank = r; best = t; }
				}
			}
			if (best == null && !s_loaded_references)
			{
				// The game's assembly may not be loaded yet: load what the program references, then retry.
				s_loaded_references = true;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (AssemblyName n in a.GetReferencedAssemblies())
						try { Assembly.Load(n); } catch (Exception) { }
				return FindComponentType(name);
			}
			if (best != null) s_types[name] = best;
			return best;
		}
	}

	public class TextAsset : Object
	{
		byte[] m_bytes;
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true).ReadToEnd(); } }
	}
}
