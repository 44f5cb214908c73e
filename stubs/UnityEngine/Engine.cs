// Stand-in for the Unity engine (UnityEngine): only the members that the game, the example and the tests call,
// behaving as in Unity, with no rendering and no real audio. Engine is the host's part: it plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a null reference is false here; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			GameObject found = Engine.Objects.Find(x => x.activeInHierarchy && x.GetComponent<T>() != null);
			return found != null ? found.GetComponent<T>() : null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		private bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return _active; }
		}

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			_active = value;
		}

		/// <summary>
		/// Awake waits for the next Engine.Run frame here, whereas Unity calls it inside
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			Components.Add(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return Components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.Find(x => x.name == name && x.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		public bool isActiveAndEnabled
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { Owner = this, Body = routine });
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invokes.Add(new Engine.Routine { Owner = this, Method = methodName, At = Time.time + time });
		}

		public void CancelInvoke()
		{
			Engine.Invokes.RemoveAll(x => x.Owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.Invokes.RemoveAll(x => x.Owner == this && x.Method == methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> _children = new List<Transform>();
		public Vector3 eulerAngles;
		public Vector3 localPosition;

		public Transform parent { get; private set; }

		public void SetParent(Transform value)
		{
			if (parent != null)
			{
				parent._children.Remove(this);
			}
			parent = value;
			if (value != null)
			{
				value._children.Add(this);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _children.GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0f)
		{
		}

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(); }
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f); }
		}

		public static Color yellow
		{
			get { return new Color(1f, 0.92f, 0.016f); }
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// A TextAsset is the file of that path, any extension, under the program's Resources folder; Sprite and
		// AudioClip are blank placeholders named after the path.
		public static T Load<T>(string path) where T : Object, new()
		{
			// Unity returns null for a missing asset; here a Sprite or AudioClip load never fails.
			if (typeof(T) != typeof(TextAsset))
			{
				return new T { name = path };
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Enum names written as strings are read too, which Unity's JsonUtility does not do.
		/// </summary>
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, Options);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Random
	{
		private static readonly System.Random Generator = new System.Random();

		public static int Range(int min, int max)
		{
			return Generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)Generator.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static bool Approximately(float a, float b)
		{
			// A fixed absolute tolerance; Unity's tolerance grows with the size of the values.
			return Math.Abs(a - b) < 1e-6f;
		}

		public static int Clamp(int value, int min, int max)
		{
			return Math.Min(Math.Max(value, min), max);
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		private static KeyCode _next, _down;

		// The host's part: the key is down during the next frame.
		public static void Press(KeyCode key)
		{
			_next = key;
		}

		internal static void NextFrame()
		{
			_down = _next;
			_next = KeyCode.None;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _down == key;
		}
	}

	public class WaitForSeconds
	{
		public readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	// Kept as key=value lines in PlayerPrefs.txt beside the program.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static string FilePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
					{
						int i = line.IndexOf('=');
						if (i > 0)
						{
							_values[line.Substring(0, i)] = line.Substring(i + 1);
						}
					}
				}
				return _values;
			}
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Values reach the file only through Save or DeleteAll; Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(x => x.Key + "=" + x.Value));
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The host's part: set by Quit, after which no frame is played.
		public static bool QuitCalled;

		public static void Quit()
		{
			QuitCalled = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			// Only logs the address; Unity opens it.
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size; Unity reports the real screen.
		/// </summary>
		public const int width = 1280;
		public const int height = 720;
	}

	public class AudioSource : Behaviour
	{
		private float _volume = 1f;
		private bool _playing;
		public bool mute;
		public AudioClip clip;

		public float volume
		{
			get { return _volume; }
			set
			{
				_volume = value;
				// Setting the volume while playing calls Play again and logs a new play line;
				// Unity only changes the loudness.
				if (_playing)
				{
					Play();
				}
			}
		}

		public void Play()
		{
			_playing = true;
			PlayOneShot(clip, 1f);
		}

		public void Stop()
		{
			_playing = false;
			Debug.Log("AudioSource: " + clip.name + " stopped");
		}

		public void PlayOneShot(AudioClip sound, float volumeScale)
		{
			Debug.Log("AudioSource: plays " + sound.name + " at volume " + _volume * volumeScale + (mute ? " (muted)" : string.Empty));
		}
	}

	// Stand-in for the platform's sign-in: the user is signed in, and the views only print that they opened.
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated = true;
		}

		public static LocalUser localUser = new LocalUser();

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements view opened");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboard view opened");
		}
	}

	// The host's part: plays frames of 1/30 s as Unity's player loop does.
	public static class Engine
	{
		public class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Body;
			public string Method;
			public float At;
		}

		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Routine> Routines = new List<Routine>();
		internal static readonly List<Routine> Invokes = new List<Routine>();
		private static int _frame;

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * 30f); n > 0 && !Application.QuitCalled; n--)
			{
				Time.time = ++_frame / 30f;
				Input.NextFrame();
				List<MonoBehaviour> fresh = Behaviours().Where(x => !x.Started).ToList();
				fresh.ForEach(x => x.Started = true);
				fresh.ForEach(x => Call(x, "Awake"));
				// Start runs for disabled behaviours too; Unity waits until they are enabled.
				fresh.ForEach(x => Call(x, "Start"));
				Behaviours().Where(x => x.enabled).ToList().ForEach(x => Call(x, "Update"));
				Routines.Where(Due).ToList().ForEach(Resume);
				foreach (Routine invoke in Invokes.Where(Due).ToList())
				{
					if (Invokes.Remove(invoke))
					{
						Call(invoke.Owner, invoke.Method);
					}
				}
				SceneManager.LoadPending();
			}
		}

		internal static void Clear()
		{
			Objects.Clear();
			Routines.Clear();
			Invokes.Clear();
		}

		private static bool Due(Routine routine)
		{
			return routine.At <= Time.time + 0.001f;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return Objects.Where(x => x.activeInHierarchy).SelectMany(x => x.Components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Resume(Routine routine)
		{
			Routines.Remove(routine);
			try
			{
				if (!routine.Body.MoveNext())
				{
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return;
			}
			WaitForSeconds wait = routine.Body.Current as WaitForSeconds;
			// A yielded null waits 0.01 s and so resumes on the next frame, 1/30 s later; unlike
			// Unity, a yielded coroutine is not waited on, and deactivating the owner does not
			// stop the routine.
			routine.At = Time.time + (wait != null ? wait.Seconds : 0.01f);
			Routines.Add(routine);
		}

		private static void Call(MonoBehaviour target, string method)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (info != null)
				{
					info.Invoke(target, null);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		private static Scene _active;
		private static string _pending;
		private static LoadSceneMode _mode;

		// The host's part: the builder that lays out the scene of that name.
		public static void Register(string name, Action builder)
		{
			Builders[name] = builder;
		}

		public static Scene GetActiveScene()
		{
			return _active;
		}

		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			_pending = name;
			_mode = mode;
		}

		internal static void LoadPending()
		{
			if (_pending == null)
			{
				return;
			}
			if (_mode == LoadSceneMode.Single)
			{
				Engine.Clear();
			}
			// Additive loads also change the active scene here, which Unity's do not; a name with
			// no builder gives an empty scene instead of an error.
			_active.name = _pending;
			_pending = null;
			Action builder;
			if (Builders.TryGetValue(_active.name, out builder))
			{
				builder();
			}
		}
	}
}
