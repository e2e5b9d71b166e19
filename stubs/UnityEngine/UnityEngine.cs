// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement): only the members that the game calls,
// and the engine's loop (Engine), which the host drives one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);

		public static void Destroy(Object o)
		{
			o.destroyed = true;
		}

		//copies a GameObject and its components into the scene
		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be copied here: any other original leaves from null and
			// throws, unlike Unity, which clones a component's object too and returns the copied
			// component.
			GameObject from = original as GameObject;
			GameObject copy = new GameObject(from.name + "(Clone)");
			copy.tag = from.tag;
			copy.transform.position = from.transform.position;
			foreach(Component component in from.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				clone.started = false;
				copy.components.Add(clone);
			}
			return copy as T;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform => gameObject.transform;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine)
		{
			if(routine.MoveNext())
				Engine.coroutines.Add((this, routine));
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => !o.destroyed && o.name == name.TrimStart('/'));

		/// <summary>
		/// A tag that matches nothing gives an empty array in this stub, unlike Unity, which throws
		/// when the tag is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => !o.destroyed && o.tag == tag).ToArray();
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 eulerAngles;

		public void Rotate(float x, float y, float z)
		{
			eulerAngles += new Vector3(x, y, z);
		}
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

		public float sqrMagnitude => x * x + y * y + z * z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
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

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) => Math.Abs(f);

		public static float Sign(float f) => f >= 0 ? 1 : -1;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Collider : Component
	{
	}

	public class GUIText : Component
	{
		public string text = "";
	}

	public class Texture2D : Object
	{
	}

	public class GUISkin : Object
	{
	}

	//what OnGUI draws is kept in Engine.drawn; a button is pressed when the host clicked its texture's name or its text
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color;

		public static void Label(Rect position, string text)
		{
			Engine.drawn.Add(text);
		}

		public static void Label(Rect position, string text, string style)
		{
			Label(position, text);
		}

		public static string TextField(Rect position, string text)
		{
			text = Engine.typed ?? text;
			Engine.typed = null;
			Label(position, "[" + text + "]");
			return text;
		}

		public static bool Button(Rect position, Texture2D image, string style) => image != null && image.name == Engine.clicked;

		public static bool Button(Rect position, string text, string style) => text == Engine.clicked;
	}

	public static class GUILayout
	{
		/// <summary>
		/// Empty here, so no layout area begins, unlike Unity's GUILayout.
		/// </summary>
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void BeginArea(Rect screenRect, string text, string style)
		{
		}

		public static void EndArea()
		{
		}
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public enum KeyCode
	{
		None, Escape, Menu
	}

	public static class Input
	{
		public static Vector3 mousePosition;

		public static bool GetKeyUp(KeyCode key) => key == Engine.keyUp;

		/// <summary>
		/// The button number is ignored here and both flags come from the host, unlike Unity, which
		/// tracks each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => Engine.mouseDown;

		public static bool GetMouseButtonUp(int button) => Engine.mouseUp;
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// A fixed 0.02 seconds a frame times timeScale in this stub, unlike Unity, which measures
		/// how long the last frame took.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static event Action quitting;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit()
		{
			// Only the quitting event is raised here and play goes on, unlike a Unity player,
			// which shuts down.
			quitting?.Invoke();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("opened " + url);
		}
	}

	//kept in memory only
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);

		public static string GetString(string key) => prefs.GetValueOrDefault(key, "");

		public static int GetInt(string key) => int.Parse(prefs.GetValueOrDefault(key, "0"));

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value.ToString();
		}

		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			prefs.Clear();
		}
	}

	//a GET that is complete when made; HttpClient takes its proxy from http_proxy
	public class WWW
	{
		public string text;
		public string error;

		public WWW(string url)
		{
			try
			{
				using HttpClient client = new HttpClient();
				HttpResponseMessage response = client.GetAsync(url).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if(!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch(AggregateException e)
			{
				error = e.InnerException.Message;
			}
		}

		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}

	//the engine's loop: the host registers its scenes, sets a frame's input and runs Frame
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> scene = new List<GameObject>();
		public static List<string> drawn = new List<string>();
		public static KeyCode keyUp;
		public static bool mouseDown;
		public static bool mouseUp;
		public static string clicked;
		public static string typed;
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		public static void Frame()
		{
			List<MonoBehaviour> scripts = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour script in scripts.Where(s => !s.started))
			{
				script.started = true;
				if(Send(script, "Start") is IEnumerator routine)
					script.StartCoroutine(routine);
			}
			scripts.ForEach(s => Send(s, "Update"));
			Triggers();
			foreach(var coroutine in coroutines.ToList())
				if(!coroutine.owner || !coroutine.routine.MoveNext())
					coroutines.Remove(coroutine);
			drawn.Clear();
			scripts.ForEach(s => Send(s, "OnGUI"));
			scene.RemoveAll(o => o.destroyed);
			keyUp = KeyCode.None;
			mouseDown = mouseUp = false;
			clicked = null;
		}

		//OnTriggerEnter on both objects when two unit boxes round their positions begin to overlap
		static void Triggers()
		{
			List<Collider> colliders = scene.Select(o => o.GetComponent<Collider>()).Where(c => c).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach(Collider a in colliders)
				foreach(Collider b in colliders)
				{
					Vector3 d = a.transform.position - b.transform.position;
					if(a == b || Math.Abs(d.x) >= 1 || Math.Abs(d.y) >= 1 || Math.Abs(d.z) >= 1)
						continue;
					now.Add((a, b));
					if(!overlaps.Contains((a, b)))
						a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, "OnTriggerEnter", b));
				}
			overlaps = now;
		}

		static object Send(MonoBehaviour script, string message, params object[] args)
		{
			System.Reflection.MethodInfo method = script.GetType().GetMethod(message);
			// GetMethod without binding flags finds only public methods, so a private Start or
			// Update is never called here, unlike Unity, which calls them.
			return script && method != null ? method.Invoke(script, args) : null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		//drops every object and builds the scene that the host registered under that name
		public static void LoadScene(string sceneName)
		{
			// The old objects are destroyed and the new scene is built at once, unlike Unity,
			// which finishes LoadScene in the next frame.
			Engine.scene.ForEach(Object.Destroy);
			Engine.scene.Clear();
			Engine.scenes[sceneName]();
		}
	}
}
