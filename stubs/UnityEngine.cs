// Stand-in for the game engine (UnityEngine): objects, components, hierarchy, the frame loop with
// Awake/Start/Update and coroutines, a clip-playing Animator, and the small services the scripts
// use. It renders nothing; a host builds the scene, calls Engine.Frame and reads the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// The world and its frame loop, driven by the host.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static int frameCount;

		/// <summary>
		/// Clears the whole world: objects, time, input and prefs.
		/// </summary>
		public static void Reset()
		{
			roots.Clear();
			coroutines.Clear();
			destroyed.Clear();
			frameCount = 0;
			Time.time = 0f;
			Input.Clear();
			PlayerPrefs.Clear();
			Application.quitRequested = false;
		}

		/// <summary>
		/// One frame: Starts, Updates, coroutines, animators, then the destroyed objects go.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			Time.time = frameCount * Time.deltaTime;
			Input.BeginFrame();

			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour behaviour in live)
			{
				if (!behaviour.started && behaviour.IsLive())
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in live)
			{
				if (behaviour.started && behaviour.IsLive())
				{
					Call(behaviour, "Update");
				}
			}

			foreach (Coroutine routine in coroutines.ToList())
			{
				if (!routine.done && routine.owner.IsAlive() && frameCount >= routine.resumeFrame && Time.time >= routine.resumeTime)
				{
					routine.Step();
				}
			}
			coroutines.RemoveAll(r => r.done);

			foreach (Animator animator in ActiveAnimators())
			{
				animator.Tick();
			}

			foreach (GameObject obj in destroyed.ToList())
			{
				obj.destroyed = true;
				obj.SetParentObject(null);
			}
			destroyed.Clear();
			coroutines.RemoveAll(r => !r.owner.IsAlive());
			Input.EndFrame();
		}

		/// <summary>
		/// True while a coroutine runs or an animator plays, or is about to play, a clip.
		/// </summary>
		public static bool Busy
		{
			get
			{
				return coroutines.Count > 0 || ActiveAnimators().Any(animator => animator.IsPlayingOrDue());
			}
		}

		/// <summary>
		/// Animators of objects active in the hierarchy, each judged when it is reached, since a
		/// clip's event may switch objects off.
		/// </summary>
		static IEnumerable<Animator> ActiveAnimators()
		{
			return AllObjects().Where(obj => obj.activeInHierarchy).Select(obj => obj.GetComponent<Animator>()).Where(animator => animator != null);
		}

		internal static List<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToList())
			{
				root.Collect(all);
			}
			return all;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject obj in AllObjects())
			{
				foreach (Component component in obj.components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.IsLive())
					{
						live.Add(behaviour);
					}
				}
			}
			return live;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls a message method by name whatever its access; like the engine, an exception is
		/// logged and the frame goes on.
		/// </summary>
		internal static void Call(object target, string name)
		{
			MethodInfo method = FindMethod(target.GetType(), name);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}

	public class Object
	{
		public string name;

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		/// <summary>
		/// A deep copy of the object, its children and their components; references inside the
		/// copied tree point at the copies, references outside stay.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = source.CloneTree(null, map);
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			Engine.roots.Add(copy);
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			else
			{
				copy.Wake();
			}
			return (T)map[original];
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field not marked NonSerialized is copied, private ones
					// included, unlike Unity, which copies only serialized fields (public ones or
					// those marked SerializeField).
					if ((field.Attributes & FieldAttributes.NotSerialized) == 0)
					{
						field.SetValue(to, CopyValue(field.GetValue(from), map));
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			if (map.ContainsKey(value))
			{
				return map[value];
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (value is Events.UnityEvent unityEvent)
			{
				return unityEvent.CopyFor(target => map.ContainsKey(target) ? map[target] : target);
			}
			return value;
		}

		/// <summary>
		/// Destroys a game object at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// Given a component, this marks its whole game object for destruction, unlike Unity,
			// which then removes only that component.
			GameObject gameObject = obj as GameObject ?? ((Component)obj).gameObject;
			if (!Engine.destroyed.Contains(gameObject))
			{
				Engine.destroyed.Add(gameObject);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal GameObject parentObject;
		internal List<GameObject> children = new List<GameObject>();
		internal bool destroyed;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AttachComponent(new Transform());
			Engine.roots.Add(this);
		}

		GameObject(string name, bool detached)
		{
			this.name = name;
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && !destroyed && (parentObject == null || parentObject.activeInHierarchy); } }

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity, which calls them on each script
		/// when the object turns on or off in the hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			active = value;
			if (value)
			{
				Wake();
			}
			else
			{
				Engine.coroutines.RemoveAll(r => !r.owner.IsAlive());
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		/// <summary>
		/// Adding a RectTransform makes it the object's transform in place of the plain one.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			if (component is RectTransform)
			{
				components.RemoveAll(c => c.GetType() == typeof(Transform));
				components.Insert(0, component);
				component.gameObject = this;
			}
			else
			{
				AttachComponent(component);
			}
			Wake();
			return component;
		}

		/// <summary>
		/// Calls the named method on every script of the object.
		/// </summary>
		public void SendMessage(string methodName)
		{
			// A name that no script defines is passed over silently, unlike Unity, whose default
			// SendMessage logs an error when there is no receiver.
			foreach (Component component in components.ToList())
			{
				if (component is MonoBehaviour)
				{
					Engine.Call(component, methodName);
				}
			}
		}

		void AttachComponent(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		internal void SetParentObject(GameObject parent)
		{
			if (parentObject != null)
			{
				parentObject.children.Remove(this);
			}
			else
			{
				Engine.roots.Remove(this);
			}
			parentObject = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			else if (!destroyed)
			{
				Engine.roots.Add(this);
			}
		}

		/// <summary>
		/// Awake, once, for every script that is now active in the hierarchy.
		/// </summary>
		internal void Wake()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component component in components.ToList())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.awoken && activeInHierarchy)
				{
					behaviour.awoken = true;
					Engine.Call(behaviour, "Awake");
				}
			}
			foreach (GameObject child in children.ToList())
			{
				child.Wake();
			}
		}

		internal void Collect(List<GameObject> all)
		{
			all.Add(this);
			foreach (GameObject child in children)
			{
				child.Collect(all);
			}
		}

		internal GameObject CloneTree(GameObject parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name, true);
			copy.active = active;
			map[this] = copy;
			foreach (Component component in components)
			{
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType());
				componentCopy.gameObject = copy;
				copy.components.Add(componentCopy);
				map[component] = componentCopy;
			}
			copy.parentObject = parent;
			foreach (GameObject child in children)
			{
				copy.children.Add(child.CloneTree(copy, map));
			}
			return copy;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		internal bool IsAlive()
		{
			return gameObject.activeInHierarchy;
		}

		internal bool IsLive()
		{
			return awoken && IsAlive();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.done)
			{
				Engine.coroutines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				done = true;
				return;
			}
			resumeFrame = Engine.frameCount + 1;
			// Only WaitForSeconds delays by time; any other yielded value, a started Coroutine
			// included, resumes on the next frame, unlike Unity, where yielding a Coroutine waits
			// until it ends.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeTime = wait == null ? 0f : Time.time + wait.seconds;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// World position is the local position here, with no parent offset or scale, unlike Unity,
		/// where position adds up the parents' transforms.
		/// </summary>
		public Vector3 position { get { return localPosition; } set { localPosition = value; } }

		public Transform parent { get { return gameObject.parentObject == null ? null : gameObject.parentObject.transform; } }

		public Transform GetChild(int index)
		{
			return gameObject.children[index].transform;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// worldPositionStays is ignored and localPosition kept as it is, unlike Unity, which with
		/// true changes the local position so the world position stays.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			gameObject.SetParentObject(parent == null ? null : parent.gameObject);
			gameObject.Wake();
		}

		public void SetAsLastSibling()
		{
			GameObject parentObject = gameObject.parentObject;
			if (parentObject != null)
			{
				parentObject.children.Remove(gameObject);
				parentObject.children.Add(gameObject);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return gameObject.children.Select(child => child.transform).ToList().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Read and written straight through localPosition here, unlike Unity, where it is measured
		/// from the anchors' reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }

		/// <summary>
		/// The parent's size times the anchor span, plus sizeDelta; a root's is its sizeDelta.
		/// </summary>
		public Rect rect
		{
			get
			{
				RectTransform parentRect = parent as RectTransform;
				Vector2 size = sizeDelta;
				if (parentRect != null)
				{
					Rect outer = parentRect.rect;
					size.x += outer.width * (anchorMax.x - anchorMin.x);
					size.y += outer.height * (anchorMax.y - anchorMin.y);
				}
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}

	/// <summary>
	/// Plays the clips the scene gives it: while no clip plays, the first one whose condition holds
	/// plays for its length (half a second unless the scene says), then its event is sent to the
	/// object.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		public const float CLIP_LENGTH = 0.5f;

		sealed class Clip
		{
			public string boolName, intName, eventName;
			public int intValue;
			public float length;
		}

		List<Clip> clips = new List<Clip>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] Clip playing;
		[NonSerialized] float playedTime;

		/// <summary>
		/// A clip plays when the bool parameter is true and, if intName is given, the int parameter
		/// has intValue.
		/// </summary>
		public void AddClip(string boolName, string intName, int intValue, string eventName, float length = CLIP_LENGTH)
		{
			clips.Add(new Clip { boolName = boolName, intName = intName, intValue = intValue, eventName = eventName, length = length });
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		bool GetBool(string name)
		{
			return bools.ContainsKey(name) && bools[name];
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public int GetInteger(string name)
		{
			return ints.ContainsKey(name) ? ints[name] : 0;
		}

		public IDictionary<string, int> Integers { get { return ints; } }

		internal bool IsPlayingOrDue()
		{
			return playing != null || DueClip() != null;
		}

		Clip DueClip()
		{
			return clips.FirstOrDefault(c => GetBool(c.boolName) && (c.intName == null || GetInteger(c.intName) == c.intValue));
		}

		internal void Tick()
		{
			if (playing != null)
			{
				playedTime += Time.deltaTime;
				if (playedTime < playing.length - 0.001f)
				{
					return;
				}
				string eventName = playing.eventName;
				playing = null;
				gameObject.SendMessage(eventName);
			}
			if (gameObject.activeInHierarchy)
			{
				playing = DueClip();
				playedTime = 0f;
			}
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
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

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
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

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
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

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return a + (b - a) * t;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// A whole number from min up to, but not including, max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/30 second, unlike Unity, where it is the measured length of the last frame;
		/// so Time.time, set each frame as frameCount times this, is 1.0 after frame 30.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		None, Escape, Return, Space
	}

	public static class Input
	{
		static HashSet<KeyCode> released = new HashSet<KeyCode>();
		static HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();

		/// <summary>
		/// The host releases a key; GetKeyUp answers true for it during the next frame.
		/// </summary>
		public static void ReleaseKey(KeyCode key)
		{
			released.Add(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return upThisFrame.Contains(key);
		}

		internal static void BeginFrame()
		{
			upThisFrame = released;
			released = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			upThisFrame.Clear();
		}

		internal static void Clear()
		{
			released.Clear();
			upThisFrame.Clear();
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool quitRequested;

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows())
				{
					return RuntimePlatform.WindowsPlayer;
				}
				// The host's operating system picks the value, so it is never IPhonePlayer or
				// Android, and never an editor value such as Unity gives when running in its
				// editor.
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static void Quit()
		{
			// Only sets a flag for the host, unlike a Unity player, which shuts down.
			quitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size that nothing updates, unlike Unity, where these report the current
		/// screen or window.
		/// </summary>
		public static int width = 1080, height = 1920;
	}

	/// <summary>
	/// Kept in memory and, once the host names a file, written through to it.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string path;

		public static void UseFile(string file)
		{
			path = file;
			values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
		}

		internal static void Clear()
		{
			values = new Dictionary<string, JsonElement>();
			path = null;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return values.ContainsKey(key) && values[key].ValueKind == JsonValueKind.String ? values[key].GetString() : string.Empty;
		}

		public static int GetInt(string key)
		{
			return values.ContainsKey(key) && values[key].ValueKind == JsonValueKind.Number ? values[key].GetInt32() : 0;
		}

		public static void SetString(string key, string value)
		{
			Set(key, JsonSerializer.SerializeToElement(value));
		}

		public static void SetInt(string key, int value)
		{
			Set(key, JsonSerializer.SerializeToElement(value));
		}

		static void Set(string key, JsonElement value)
		{
			values[key] = value;
			if (path != null)
			{
				// Each set writes the whole dictionary to the file at once, unlike Unity, which
				// writes to disk on PlayerPrefs.Save or on quitting.
				File.WriteAllText(path, JsonSerializer.Serialize(values));
			}
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// Reads Resources/name.* beside the program.
		/// </summary>
		public static T Load<T>(string name) where T : TextAsset, new()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
			// Takes the first file of that name with any extension in a Resources folder beside
			// the program, unlike Unity, which loads assets built into the player.
			return file == null ? null : new T { name = name, text = File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays nothing aloud; it keeps what it was asked to play.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		public void Play()
		{
			played.Add(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}
	}

	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				// Takes the first camera on any active object, in hierarchy order, unlike Unity,
				// which picks a camera tagged MainCamera and gives null without one.
				return Engine.AllObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;
	}
}
