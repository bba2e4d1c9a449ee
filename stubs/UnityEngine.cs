// Stand-in for the Unity engine: not the engine. It holds only the members that the game's scripts
// call, and what the host's part (example/) needs to build a scene in code and run its frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// The first component of that type on an active object of the scene, or null.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in PlayerLoop.objects)
			{
				foreach (Component c in go.components)
				{
					if (go.activeSelf && type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component
	{
		internal bool started = false;
	}

	// Not Unity's API: the frame loop that the engine runs. Each behaviour of an active object gets
	// its Start once before its first Update, then Update every frame, called as Unity does.
	public static class PlayerLoop
	{
		public static readonly List<GameObject> objects = new List<GameObject>();

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				Call(b, "Update");
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	// Kept in a plain text file, one "key=value" line each: read on first use, written by Save.
	public static class PlayerPrefs
	{
		static string filePath = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		// Chosen by whoever starts the game; a new file is read afresh.
		public static string FilePath
		{
			get { return filePath; }
			set { filePath = value; prefs = null; }
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					foreach (string line in File.Exists(filePath) ? File.ReadAllLines(filePath) : new string[0])
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
						{
							prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
					}
				}
				return prefs;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
		}

		public static void Save()
		{
			File.WriteAllLines(filePath, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		// Chosen by whoever starts the game.
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		// No browser opens: the URL is printed, and the last one opened is kept here.
		public static string openedURL;

		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing: it keeps the clip, its volume and whether it is playing.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float value;
	}
}

namespace UnityEngine.SceneManagement
{
	// Scenes are not written: loading one prints and records its name.
	public static class SceneManager
	{
		public static string loadedScene;

		public static void LoadScene(string sceneName)
		{
			loadedScene = sceneName;
			Console.WriteLine("LoadScene: " + sceneName);
		}
	}
}
