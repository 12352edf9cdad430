// Stand-in for the Unity engine, not the engine: only the members the game's scripts call, and the engine's
// own work they rely on (the scene's objects, frames with Awake/Start/Update, scaled time and Invoke,
// button and trigger messages, scene loading, PlayerPrefs kept in a file). What a player would see or hear
// is written as a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public override string ToString() => name;

		/// <summary>The copy keeps the name and tag: the only original, the blank placeholder, holds nothing else.</summary>
		public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)") { tag = ((GameObject)original).tag };

		public static T FindObjectOfType<T>() where T : Object => Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();

		public static void Destroy(GameObject obj) => Engine.objects.RemoveAll(go => go.transform.IsChildOf(obj.transform));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool isAwake, isStarted;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.timers.Add(new Engine.Timer { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
		readonly List<Transform> children = new List<Transform>();

		public void SetParent(Transform p)
		{
			parent = p;
			p?.children.Add(this);
		}

		public bool IsChildOf(Transform p) => this == p || parent != null && parent.IsChildOf(p);

		public Transform GetChild(int index) => children[index];

		public Transform FindChild(string n) => children.FirstOrDefault(child => child.name == n);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public override string ToString() => $"({x}, {y}, {z}, {w})";
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class AudioSource : Behaviour
	{
		public void Play() => Debug.Log(name + " plays");
	}

	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) => Debug.Log(this.name + " animation " + name + " = " + value);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		/// <summary>Scaled time since the start, as Invoke counts it.</summary>
		public static float time;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static KeyCode? pressed;

		public static bool GetKeyDown(KeyCode key) => pressed == key;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		/// <summary>A file Resources/PATH.prefab beside the program stands for the asset; it is loaded as an empty object outside the scene.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
			{
				return null;
			}
			GameObject asset = new GameObject(path);
			Engine.objects.Remove(asset);
			return asset;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>The plain text file, a KEY=VALUE line each, in the working folder.</summary>
		public const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
	}

	public static class Application
	{
		public static int loadedLevel => SceneManager.loaded;

		public static string loadedLevelName => SceneManager.scenes[SceneManager.loaded];

		public static void LoadLevel(string name) => SceneManager.LoadScene(name);

		public static void LoadLevel(int index) => SceneManager.LoadScene(index);

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	/// <summary>
	/// What the player does on its own, which the scripts never call: it holds the scene's objects, runs
	/// frames and timers, and sends button and trigger messages. A command ends with a pending scene load.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static readonly List<Timer> timers = new List<Timer>();

		internal class Timer
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		public static void Run(Action command)
		{
			Prepare();
			command();
			SceneManager.LoadPending();
		}

		/// <summary>Calls the method on each script of the object, as a button or a physics trigger does; false when none has it.</summary>
		public static bool Send(GameObject target, string method, params object[] args)
		{
			bool found = false;
			Run(() =>
			{
				foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
				{
					found |= Call(script, method, args);
				}
			});
			return found;
		}

		/// <summary>One frame of the given length; the key, if any, was pressed just before it.</summary>
		public static void Frame(float step, KeyCode? key = null) => Run(() =>
		{
			Input.pressed = key;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.enabled && script.gameObject.activeInHierarchy)
				{
					Call(script, "Update");
				}
			}
			foreach (Timer timer in timers.Where(timer => timer.due <= Time.time).ToArray())
			{
				if (timer.repeat > 0)
				{
					timer.due += timer.repeat;
				}
				else
				{
					timers.Remove(timer);
				}
				if (objects.Contains(timer.target.gameObject))
				{
					Call(timer.target, timer.method);
				}
			}
			Input.pressed = null;
		});

		/// <summary>Awake for scripts on objects that have become active, then Start for the enabled ones, until none is left.</summary>
		internal static void Prepare()
		{
			for (MonoBehaviour[] fresh; (fresh = Scripts().Where(script => !script.isAwake || script.enabled && !script.isStarted).ToArray()).Length > 0;)
			{
				foreach (MonoBehaviour script in fresh.Where(script => !script.isAwake))
				{
					script.isAwake = true;
					Call(script, "Awake");
				}
				foreach (MonoBehaviour script in fresh.Where(script => script.enabled && !script.isStarted && script.gameObject.activeInHierarchy))
				{
					script.isStarted = true;
					Call(script, "Start");
				}
			}
		}

		static MonoBehaviour[] Scripts() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

		static bool Call(MonoBehaviour script, string method, params object[] args)
		{
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				info?.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + " in " + script.GetType().Name + "." + method + ": " + e.InnerException.Message);
			}
			return info != null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scene loader: the host sets the build settings' list of scenes and builds the scene that is opened.</summary>
	public static class SceneManager
	{
		public static string[] scenes;
		public static Action<string> build;
		internal static int loaded, pending = -1;

		public static void LoadScene(string sceneName)
		{
			int index = Array.IndexOf(scenes, sceneName);
			if (index < 0)
			{
				Debug.Log("Scene '" + sceneName + "' is not in the build settings");
			}
			else
			{
				pending = index;
			}
		}

		public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

		/// <summary>The old scene's objects and timers go, the host builds the new one, and its scripts awake and start.</summary>
		internal static void LoadPending()
		{
			if (pending < 0)
			{
				return;
			}
			loaded = pending;
			pending = -1;
			Engine.objects.Clear();
			Engine.timers.Clear();
			build(scenes[loaded]);
			Engine.Prepare();
		}
	}
}
