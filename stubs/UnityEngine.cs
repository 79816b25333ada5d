// Stand-in for the Unity engine (UnityEngine): a plain host with only the members that src/ and the
// example call. Engine plays frames in game time; the host builds the scene and sets the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Destruction here happens at once, and a component target fails the cast to GameObject.
		/// Unity's Destroy also accepts components and defers removal until the end of the frame.
		/// </summary>
		public static void Destroy (Object Target)
		{
			GameObject Victim = (GameObject)Target;
			if (Victim.activeInHierarchy) Victim.Disable();
			Victim.transform.SetParent(null);
			Victim.DestroyTree();
		}

		/// <summary> Copies the original's objects and components; references inside it point at the copies. </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject Root = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> Copies = new Dictionary<Object, Object>();
			GameObject Copy = Root.CloneTree(null, Copies);
			foreach (Component Clone in Copies.Values.OfType<Component>())
				for (Type Kind = Clone.GetType(); Kind != typeof(Object); Kind = Kind.BaseType)
					foreach (FieldInfo Field in Kind.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Field.GetValue(Clone) is Object Old && Copies.TryGetValue(Old, out Object New)) Field.SetValue(Clone, New);
			if (Copy.activeInHierarchy) Copy.Enable();
			return (T)Copies[original];
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Engine.Scene.Where(O => O.activeInHierarchy).SelectMany(O => O.Components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> Components = new List<Component>();
		bool Active = true;
		bool Destroyed;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, whereas a plain Unity GameObject gets a
			// Transform.
			transform = new RectTransform { gameObject = this };
			Components.Add(transform);
			Engine.Scene.Add(this);
		}

		public bool activeSelf { get { return Active; } }
		public bool activeInHierarchy { get { return Active && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T> () where T : Component, new()
		{
			T Added = new T { gameObject = this };
			Components.Add(Added);
			if (activeInHierarchy) Enable();
			return Added;
		}

		public T GetComponent<T> () { return Components.OfType<T>().FirstOrDefault(); }

		public void SetActive (bool value)
		{
			bool Was = activeInHierarchy;
			Active = value;
			if (!Was && activeInHierarchy) Enable();
			if (Was && !activeInHierarchy) Disable();
		}

		public static GameObject Find (string name)
		{
			// Only the name is matched here. Unity's GameObject.Find also accepts a
			// slash-separated path.
			return Engine.Scene.FirstOrDefault(O => O.name == name && O.activeInHierarchy);
		}

		IEnumerable<GameObject> Children { get { return transform.Children.Select(C => C.gameObject).Where(C => C.Active).ToList(); } }

		internal void Enable ()
		{
			foreach (MonoBehaviour Script in Components.OfType<MonoBehaviour>().Where(S => !S.Enabled).ToList())
			{
				Script.Enabled = true;
				if (!Script.Awoken) { Script.Awoken = true; Script.Send("Awake"); }
				Script.Send("OnEnable");
			}
			foreach (GameObject Child in Children) Child.Enable();
		}

		internal void Disable ()
		{
			foreach (MonoBehaviour Script in Components.OfType<MonoBehaviour>().Where(S => S.Enabled))
			{
				Script.Enabled = false;
				Script.Send("OnDisable");
			}
			foreach (GameObject Child in Children) Child.Disable();
		}

		internal void DestroyTree ()
		{
			Destroyed = true;
			Engine.Scene.Remove(this);
			foreach (Transform Child in transform.Children) Child.gameObject.DestroyTree();
		}

		internal GameObject CloneTree (Transform Parent, Dictionary<Object, Object> Copies)
		{
			GameObject Copy = new GameObject(name) { Active = Active };
			Copy.transform.position = transform.position;
			Copy.transform.localScale = transform.localScale;
			Copy.transform.SetParent(Parent);
			Copies[this] = Copy;
			Copies[transform] = Copy.transform;
			foreach (Component Original in Components.Skip(1))
			{
				Component Clone = (Component)Original.MemberwiseCopy();
				Clone.gameObject = Copy;
				if (Clone is MonoBehaviour Script) Script.Awoken = Script.Started = Script.Enabled = false;
				Copy.Components.Add(Clone);
				Copies[Original] = Clone;
			}
			foreach (Transform Child in transform.Children.ToList()) Child.gameObject.CloneTree(Copy.transform, Copies);
			return Copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		internal object MemberwiseCopy () { return MemberwiseClone(); }
	}

	public class Transform : Component
	{
		internal List<Transform> Children = new List<Transform>();
		public Transform parent;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public int childCount { get { return Children.Count; } }
		public Transform GetChild (int index) { return Children[index]; }

		public void SetParent (Transform Parent)
		{
			parent?.Children.Remove(this);
			parent = Parent;
			Parent?.Children.Add(this);
		}

		public void Rotate (float x, float y, float z) { eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z); }
	}

	public class RectTransform : Transform { }

	public class MonoBehaviour : Component
	{
		internal bool Awoken, Started, Enabled;

		internal void Send (string Message)
		{
			// A message that returns IEnumerator, such as Start, runs as a coroutine.
			if (GetType().GetMethod(Message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
				?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator Routine) StartCoroutine(Routine);
		}

		public void StartCoroutine (IEnumerator routine) { Engine.Advance(new Engine.Routine { Owner = this, Body = routine }); }

		public static void print (object message) { Debug.Log(message); }
	}

	public class Camera : Component
	{
		/// <summary>
		/// The ray keeps the screen point as its origin and has no direction. Unity turns the point
		/// into a world-space ray from the camera.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 position) { return new Ray { origin = position }; }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size;
	}

	public class Animator : Component
	{
		public float speed = 1;
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary> Hits the nearest active box whose position and size cover the ray's screen point. </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			// Unlike Unity's cast through world space, the ray's direction and distance and the
			// box's scale and rotation play no part here.
			hitInfo = new RaycastHit { collider = Object.FindObjectsOfType<BoxCollider>()
				.Where(B => Math.Abs(ray.origin.x - B.transform.position.x) * 2 <= B.size.x && Math.Abs(ray.origin.y - B.transform.position.y) * 2 <= B.size.y)
				.OrderBy(B => B.transform.position.z).FirstOrDefault() };
			return hitInfo.collider != null;
		}
	}

	/// <summary> The host's frame runner: Start, Update, then the coroutines that are due, in game time. </summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Body;
			public float WakeTime;
			public int WakeFrame;
		}

		internal static List<GameObject> Scene = new List<GameObject>();
		static List<Routine> Routines = new List<Routine>();
		static float Now;
		static int FrameCount;
		const float FrameTime = 1 / 30f;

		internal static void Advance (Routine R)
		{
			Routines.Remove(R);
			if (!R.Body.MoveNext()) return;
			R.WakeTime = Now + ((R.Body.Current as WaitForSeconds)?.Seconds ?? 0);
			R.WakeFrame = FrameCount + 1;
			Routines.Add(R);
		}

		public static void Frame ()
		{
			Time.deltaTime = FrameTime;
			Now += FrameTime;
			FrameCount++;
			Input.NextFrame();
			List<MonoBehaviour> Scripts = Scene.Where(O => O.activeInHierarchy).SelectMany(O => O.Components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour Script in Scripts.Where(S => !S.Started && S.gameObject.activeInHierarchy))
			{
				Script.Started = true;
				Script.Send("Start");
			}
			foreach (MonoBehaviour Script in Scripts.Where(S => S.gameObject.activeInHierarchy)) Script.Send("Update");
			foreach (Routine R in Routines.ToList())
			{
				if (!R.Owner.gameObject.activeInHierarchy) Routines.Remove(R);
				else if (FrameCount >= R.WakeFrame && Now >= R.WakeTime - 1e-4f) Advance(R);
			}
		}

		public static void Play (float Seconds)
		{
			for (float Played = 0; Played < Seconds; Played += FrameTime) Frame();
		}

		public static void Clear ()
		{
			Scene.Clear();
			Routines.Clear();
		}
	}

	public class WaitForSeconds
	{
		internal float Seconds;
		public WaitForSeconds (float seconds) { Seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Input
	{
		static Vector3? Pressed;
		static bool Down;
		public static Vector3 mousePosition;

		/// <summary> The host presses at a screen point; the press lasts the next frame. </summary>
		public static void Press (Vector3 Point) { Pressed = Point; }

		internal static void NextFrame ()
		{
			Down = Pressed.HasValue;
			if (Down) mousePosition = Pressed.Value;
			Pressed = null;
		}

		public static bool GetMouseButtonDown (int button) { return button == 0 && Down; }
	}

	/// <summary> A real HTTP GET, made at once; a yield on it resumes the next frame. </summary>
	public class WWW
	{
		static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false });
		public string text = string.Empty;
		public string error;
		byte[] Bytes = new byte[0];

		public WWW (string url)
		{
			try
			{
				// Unity's WWW returns at once and fills text and error as the download proceeds.
				// Here the constructor blocks until the response is in.
				HttpResponseMessage Response = Client.GetAsync(url).GetAwaiter().GetResult();
				Bytes = Response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				text = System.Text.Encoding.UTF8.GetString(Bytes);
				if (!Response.IsSuccessStatusCode) error = (int)Response.StatusCode + " " + Response.ReasonPhrase;
			}
			catch (Exception Failure)
			{
				error = Failure.Message;
			}
		}

		public Texture2D texture { get { return new Texture2D(Bytes); } }
	}

	public class Texture2D
	{
		public int width, height;

		internal Texture2D (byte[] Png)
		{
			// A PNG's IHDR holds the width and height, big-endian, at bytes 16 and 20.
			if (Png.Length < 24) return;
			// Only the size is read from the header. No pixels are decoded, unlike a Unity
			// texture.
			width = Png[16] << 24 | Png[17] << 16 | Png[18] << 8 | Png[19];
			height = Png[20] << 24 | Png[21] << 16 | Png[22] << 8 | Png[23];
		}
	}

	public class Sprite
	{
		public Texture2D texture;

		/// <summary>
		/// The rect and pivot are ignored here, while Unity's sprite keeps both.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped, so every Rect is empty. Unity's Rect stores them.
		/// </summary>
		public Rect (float x, float y, float width, float height) { }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color32
	{
		/// <summary>
		/// The channels are dropped, whereas Unity's Color32 keeps r, g, b and a.
		/// </summary>
		public Color32 (byte r, byte g, byte b, byte a) { }
	}

	public class HideInInspector : Attribute { }

	public static class Mathf
	{
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public enum SystemLanguage { English, Russian }

	public enum ScreenOrientation { Portrait }

	/// <summary> The device, set by the host. </summary>
	public static class Application
	{
		public static RuntimePlatform platform;
		public static SystemLanguage systemLanguage;
		public static List<string> OpenedURLs = new List<string>();

		public static void OpenURL (string url)
		{
			// The URL is printed and recorded instead of being opened as Unity would.
			Console.WriteLine("[Application] OpenURL " + url);
			OpenedURLs.Add(url);
		}
	}

	public static class Screen
	{
		public static int width, height;
		public static ScreenOrientation orientation;
	}

	/// <summary> Kept in memory for the process. </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> Values = new Dictionary<string, object>();

		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue(key, out object V) ? (int)V : defaultValue; }
		public static void SetInt (string key, int value) { Values[key] = value; }
		public static string GetString (string key) { return Values.TryGetValue(key, out object V) ? (string)V : string.Empty; }
		public static void SetString (string key, string value) { Values[key] = value; }
		public static void DeleteAll () { Values.Clear(); }
	}
}
