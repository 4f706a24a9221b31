// Stand-in for the Unity engine (UnityEngine): Resources (host-registered objects, else files under Resources/), TextAsset, Texture, Texture2D.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> _objects = new Dictionary<string, Object>();

		// Host: Load(path) returns obj.
		public static void Register(string path, Object obj)
		{
			_objects[path] = obj;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// A registered object, else a file under Resources/ beside the program: .txt or .csv as a TextAsset,
		// .png as a Texture2D with the size from its header. Loaded files are kept, so a path gives one object.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (!_objects.TryGetValue(path, out o))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				if (File.Exists(file + ".txt") || File.Exists(file + ".csv"))
					o = new TextAsset { text = File.ReadAllText(File.Exists(file + ".txt") ? file + ".txt" : file + ".csv", Encoding.UTF8) };
				else if (File.Exists(file + ".png"))
				{
					var b = File.ReadAllBytes(file + ".png");
					o = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
				}
				if (o == null) return null;
				o.name = Path.GetFileName(path);
				_objects[path] = o;
			}
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		internal static void Forget()
		{
			_objects.Clear();
		}
	}
}
