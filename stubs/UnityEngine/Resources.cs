// Stand-in for UnityEngine (Resources): text assets and prefab stand-ins from Engine.resourcesPath, blank art placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] _textExtensions = { ".txt", ".csv", ".xml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			Object o = null;
			if (type == typeof(Object) || type == typeof(GameObject)) o = Cached(path, typeof(GameObject));
			if (o == null && (type == typeof(Object) || type == typeof(TextAsset))) o = Cached(path, typeof(TextAsset));
			// Component types are left out, so loading one by type gives null here, unlike Unity,
			// which returns that component from the prefab's root object.
			if (o == null && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object) && type != typeof(GameObject)
				&& type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type))
				o = Cached(path, type);
			// an untyped load with no prefab or text file is art (WorldUnlocked loads a cave picture so)
			if (o == null && type == typeof(Object)) o = Cached(path, typeof(Texture2D));
			return o;
		}

		// the same object for the same path until UnloadAsset; art has no files and comes back blank
		static Object Cached(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o)) return o;
			string file = Path.Combine(Engine.resourcesPath, path);
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
				o = File.Exists(file + ".prefab") ? LoadPrefab(file + ".prefab", last) : null;
			else if (type == typeof(TextAsset))
			{
				foreach (string ext in _textExtensions)
					if (File.Exists(file + ext))
					{
						o = new TextAsset(File.ReadAllText(file + ext, Encoding.UTF8));
						break;
					}
			}
			else o = (Object)Activator.CreateInstance(type);
			// Only a missing prefab or text file reaches this; any other type is built blank
			// whatever the path, so such loads never give null, unlike Unity, which gives null
			// when nothing exists at the path.
			if (o == null) return null;
			o.name = last;
			cache[key] = o;
			return o;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(cache))
				if ((object)p.Value == assetToUnload) cache.Remove(p.Key);
		}

		// One object a line: "path/to/child: Component Other field=value ..." ('#' starts a comment).
		static GameObject LoadPrefab(string file, string rootName)
		{
			GameObject root = new GameObject(rootName, false);
			root.asset = true;
			List<Component> listed = new List<Component>();
			HashSet<string> filled = new HashSet<string>();
			foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
			{
				List<string> tokens = Tokens(raw);
				if (tokens.Count == 0) continue;
				string objPath = tokens[0];
				GameObject go = objPath.Length == 0 ? root : Child(root, objPath);
				Component current = null;
				for (int i = 1; i < tokens.Count; i++)
				{
					string t = tokens[i];
					int eq = t.IndexOf('=');
					if (eq > 0)
					{
						if (current != null) SetMember(current, t.Substring(0, eq), t.Substring(eq + 1), root, filled);
						else SetObject(go, t.Substring(0, eq), t.Substring(eq + 1));
						continue;
					}
					Type type = Engine.FindType(t);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("The referenced script " + t + " on prefab object '" + go.name + "' (" + file + ") is missing!");
						current = null;
						continue;
					}
					current = type == typeof(Transform) ? go.transform : go.GetComponent(type);
					if (current == null || current.GetType() != type) current = go.AddComponent(type);
					listed.Add(current);
				}
			}
			foreach (Component c in listed) Wire(c, filled);
			return root;
		}

		// the object's path is everything before the first ':' (names may hold spaces); the rest splits on blanks, "quotes" keep them
		static List<string> Tokens(string raw)
		{
			int hash = -1;
			bool quoted = false;
			for (int i = 0; i < raw.Length && hash < 0; i++)
			{
				if (raw[i] == '"') quoted = !quoted;
				else if (raw[i] == '#' && !quoted) hash = i;
			}
			string line = hash < 0 ? raw : raw.Substring(0, hash);
			List<string> tokens = new List<string>();
			if (line.Trim().Length == 0) return tokens;
			int colon = line.IndexOf(':');
			tokens.Add((colon < 0 ? line : line.Substring(0, colon)).Trim());
			if (colon < 0) return tokens;
			StringBuilder sb = new StringBuilder();
			bool any = false;
			quoted = false;
			foreach (char c in line.Substring(colon + 1) + " ")
			{
				if (c == '"') { quoted = !quoted; any = true; }
				else if (!quoted && char.IsWhiteSpace(c))
				{
					if (sb.Length > 0 || any) tokens.Add(sb.ToString());
					sb.Length = 0;
					any = false;
				}
				else sb.Append(c);
			}
			return tokens;
		}

		static GameObject Child(GameObject root, string path)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.Find(part);
				if (next == null)
				{
					GameObject g = new GameObject(part, false);
					g.asset = true;
					g.transform.AttachRaw(t);
					next = g.transform;
				}
				t = next;
			}
			return t.gameObject;
		}

		// "active=false", "layer=8", "tag=X" before any component set the object itself
		static void SetObject(GameObject go, string name, string value)
		{
			if (name == "active") go.SetActiveRaw(bool.Parse(value));
			else if (name == "layer") go.layer = int.Parse(value, CultureInfo.InvariantCulture);
			else if (name == "tag") go.tag = value;
			else Debug.LogError("Prefab object '" + go.name + "' has no setting " + name);
		}

		static void SetMember(Component c, string name, string value, GameObject root, HashSet<string> filled)
		{
			FieldInfo f = c.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo p = f == null ? c.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance) : null;
			if (f == null && (p == null || !p.CanWrite))
			{
				Debug.LogError(c.GetType().Name + " on prefab object '" + c.gameObject.name + "' has no public field " + name);
				return;
			}
			Type type = f != null ? f.FieldType : p.PropertyType;
			object v = Parse(type, value, root);
			if (f != null) f.SetValue(c, v);
			else p.SetValue(c, v, null);
			filled.Add(c.GetInstanceID() + "." + name);
		}

		static object Parse(Type type, string value, GameObject root)
		{
			if (type == typeof(string)) return value;
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type == typeof(bool)) return bool.Parse(value);
			if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				string[] parts = value.Length == 0 ? new string[0] : value.Split(',');
				Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Parse(type.GetElementType(), parts[i], root), i);
				return a;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				// a path below the prefab's root, or null
				if (value == "null") return null;
				Transform t = root.transform.Find(value);
				if (t == null) throw new ArgumentException("No object " + value + " in prefab " + root.name);
				return type == typeof(GameObject) ? (object)t.gameObject : type == typeof(Transform) ? t : t.GetComponent(type);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		// Public engine-object fields the prefab leaves empty get the child named like the field (created blank if missing).
		static void Wire(Component c, HashSet<string> filled)
		{
			// Unlike Unity, which leaves an unassigned reference null, each public engine-object
			// field left empty in the prefab file is filled here, with a child of that name or a
			// new blank object.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
				{
					if (f.GetValue(c) == null) f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
					continue;
				}
				if (!typeof(Object).IsAssignableFrom(t) || filled.Contains(c.GetInstanceID() + "." + f.Name) || (f.GetValue(c) as Object) != null) continue;
				if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
				{
					if (t.IsAbstract) continue;
					Object blank = (Object)Activator.CreateInstance(t);
					blank.name = f.Name;
					f.SetValue(c, blank);
					continue;
				}
				GameObject g = Named(c.gameObject, f.Name, true) ?? Named(c.gameObject, f.Name, false);
				if (g == null)
				{
					g = new GameObject(f.Name, false);
					g.asset = true;
					g.transform.AttachRaw(c.gameObject.transform);
				}
				if (t == typeof(GameObject)) f.SetValue(c, g);
				else if (t == typeof(Transform)) f.SetValue(c, g.transform);
				else if (g.GetComponent(t) != null) f.SetValue(c, g.GetComponent(t));
				else if (!t.IsAbstract) f.SetValue(c, g.AddComponent(t));
			}
		}

		static GameObject Named(GameObject go, string name, bool direct)
		{
			foreach (Transform child in go.transform.children)
			{
				if (child.gameObject.name == name) return child.gameObject;
				GameObject deeper = direct ? null : Named(child.gameObject, name, false);
				if (deeper != null) return deeper;
			}
			return null;
		}
	}
}
