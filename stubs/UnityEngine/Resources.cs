// Stands in for the Unity engine: Resources (text assets from the Resources folder beside the program; other assets are blank) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] textExt = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml", ".md" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FileOf(string path)
		{
			var full = Path.Combine(Root, path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var name = Path.GetFileName(full);
			foreach (var f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == name && Array.IndexOf(textExt, Path.GetExtension(f).ToLowerInvariant()) >= 0) return f;
			return null;
		}

		/// <summary>A text file under Resources as a TextAsset; no file gives null.</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				var f = FileOf(path);
				if (f != null) { var t = new TextAsset(File.ReadAllBytes(f)); t.name = Path.GetFileNameWithoutExtension(f); return t; }
				return null;
			}
			Object o;
			if (cache.TryGetValue(systemTypeInstance.FullName + ":" + path, out o) && o != null) return o;
			o = Blank(systemTypeInstance, Path.GetFileName(path));
			if (o != null) cache[systemTypeInstance.FullName + ":" + path] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>Missing art is blank: a new instance of an asset type; a prefab (GameObject or component) that is not there is null.</summary>
		static Object Blank(Type type, string name)
		{
			if (type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			try { var o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; } catch { return null; }
		}

		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfTypeAll(type); }
	}

}
