// Stand-in for the Unity engine: Application, Screen, Input, Debug, PlayerPrefs, Resources, Physics,
// the attributes the scripts carry and the plain asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, OSXEditor, IPhonePlayer, Android }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Application
	{
		/// <summary>
		/// Settable here and Android unless set otherwise, unlike Unity, where platform is
		/// read-only and reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>A folder "save" in the working directory unless the host or a test points it elsewhere.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1080 by 1920 here, unlike Unity, which reports the current
		/// screen size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>Set by the host for a tap.</summary>
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Always an empty array here, unlike Unity, which lists the touches of the current frame,
		/// so touch code never sees input and only mousePosition carries a tap.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	/// <summary>Kept in memory, written to a file in persistentDataPath by Save, read back at first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
		}
	}

	/// <summary>Registered assets first; text files under Resources/ in the data path; blank placeholders for the missing art.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static Object Load(string path) { return Engine.assets.TryGetValue(path, out Object a) ? a : null; }

		public static T Load<T>(string path) where T : Object
		{
			if (Engine.assets.TryGetValue(path, out Object a) && a is T found) return found;
			string key = typeof(T).Name + ":" + path;
			if (placeholders.TryGetValue(key, out Object p)) return (T)p;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object made = null;
			if (typeof(T) == typeof(TextAsset))
			{
				string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name } as T;
			}
			if (typeof(T) == typeof(GameObject)) made = Engine.Placeholder(name);
			else if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Texture))
				made = (Object)Activator.CreateInstance(typeof(T));
			if (made == null) return null;
			made.name = name;
			placeholders[key] = made;
			return (T)made;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/') + "/";
			return Engine.assets.Where(p => p.Key.StartsWith(folder)).Select(p => p.Value).OfType<T>().ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class PropertyAttribute : Attribute { }

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
		public string fileName { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}
}
