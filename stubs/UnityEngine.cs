// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, doing the
// engine's work in plain C#, plus the host side that example/ uses to do the editor's and player's
// part (EngineLoop, SceneManager.SceneBuilder, Input's presses, GameObject.isPrefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		static readonly List<(Object target, float at)> pendingDestroys = new List<(Object, float)>();

		public virtual string name { get; set; }

		// Unity's null: a destroyed object compares equal to null and reads as false.
		public static implicit operator bool(Object o) => !(o == null);
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		// Copies the whole hierarchy; references to objects inside it point into the copy.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy((original as GameObject) ?? (original as Component).gameObject, null, map);
			copy.name += "(Clone)";
			// Only public instance fields are copied, so private fields marked SerializeField keep
			// their defaults in the clone, whereas Unity copies them; public fields marked
			// NonSerialized are copied here but not by Unity.
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component source && !(source is Transform))
					foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
						field.SetValue(pair.Value, CopyValue(field.GetValue(source), map));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Wake();
			return (T)(original is GameObject ? copy : map[original]);
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component component in source.components.Skip(1))
			{
				Component added = (Component)Activator.CreateInstance(component.GetType());
				added.owner = copy;
				copy.components.Add(added);
				map[component] = added;
			}
			foreach (Transform child in source.transform.children)
				CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Serialized values as Unity copies them: lists, arrays and [Serializable] classes deeply.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object inside) ? inside : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			Type type = value?.GetType();
			if (type == null || !type.IsClass || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute)))
				return value;
			object result = Activator.CreateInstance(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				field.SetValue(result, CopyValue(field.GetValue(value), map));
			return result;
		}

		// Takes effect at the end of the frame, or after t seconds.
		public static void Destroy(Object obj, float t = 0f) => pendingDestroys.Add((obj, Time.time + t));

		internal static void DestroyDue()
		{
			foreach ((Object target, float at) pending in pendingDestroys.ToArray())
				if (pending.at <= Time.time && pendingDestroys.Remove(pending))
					DestroyNow(pending.target);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is Component component && !(obj is Transform))
			{
				(component as MonoBehaviour)?.Call("OnDestroy");
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				return;
			}
			GameObject go = (obj as GameObject) ?? ((Transform)obj).gameObject;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
				behaviour.Call("OnDestroy");
			go.transform.parentTransform?.children.Remove(go.transform);
			GameObject.all.Remove(go);
			foreach (Component part in go.components)
				part.destroyed = true;
			go.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).keep = true;

		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		/// <summary>Host side: an asset that Instantiate copies; it takes no part in the scene.</summary>
		public bool isPrefab;
		/// <summary>
		/// Any string can be set here; Unity throws when the tag is not one of the project's
		/// defined tags.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { owner = this };
			components.Add(transform);
			all.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed &&
			(transform.parentTransform == null ? !isPrefab : transform.parentTransform.gameObject.activeInHierarchy);

		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable message is sent when the object is switched on or
		/// off.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.owner = this;
			components.Add(component);
			Wake();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// Awake runs once, when a behaviour's object is first active in the scene.
		internal void Wake()
		{
			if (SceneManager.loading || !activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
			{
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Wake();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }

		public T GetComponent<T>() => owner.GetComponent<T>();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T found)
					return found;
			return default;
		}

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		// This object and its active descendants, depth first.
		public T[] GetComponentsInChildren<T>() =>
			owner.components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf)
				.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => parent == null ? this : parent.root;
		public Transform parent { get => parentTransform; set => SetParent(value); }

		// Keeps the world position and rotation.
		public void SetParent(Transform newParent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
			gameObject.Wake();
		}

		/// <summary>
		/// Matches only a direct child's exact name; Unity's Find also takes a slash-separated path
		/// to descend several levels.
		/// </summary>
		public Transform Find(string n) => children.Find(c => c.name == n);

		public void SetAsLastSibling()
		{
			parentTransform?.children.Remove(this);
			parentTransform?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it sends no OnEnable or OnDisable, which Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Runs the routine at once up to its first yield, then once a frame after Update while it waits.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			coroutine.Step();
			if (!coroutine.done)
				coroutines.Add(coroutine);
			return coroutine;
		}

		internal static void StepCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				// Only the owning object's activity is checked, so a coroutine keeps running after
				// its behaviour alone is destroyed, where Unity stops it.
				if (!coroutine.owner.gameObject.activeInHierarchy)
					coroutine.done = true;
				else if (coroutine.Ready())
					coroutine.Step();
				if (coroutine.done)
					coroutines.Remove(coroutine);
			}
		}

		// Life cycle messages, private ones included, found by name as Unity does.
		internal void Call(string message)
		{
			if (!awoken)
				return;
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method == null)
					continue;
				try
				{
					method.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return;
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object waitingFor;
		float resumeAt;
		int frame;

		internal void Step()
		{
			frame = Time.frameCount;
			done = !routine.MoveNext();
			waitingFor = done ? null : routine.Current;
			if (waitingFor is WaitForSeconds wait)
				resumeAt = Time.time + wait.seconds;
		}

		/// <summary>
		/// Waiting on a WWW blocks the whole frame until the HTTP reply arrives, where Unity keeps
		/// running frames in the meantime.
		/// </summary>
		internal bool Ready() => waitingFor switch
		{
			WaitForSeconds _ => Time.time >= resumeAt,
			Coroutine inner => inner.done,
			WWW request => request.Wait(),
			_ => Time.frameCount > frame,
		};
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>Host side: one call runs one frame of the game.</summary>
	public static class EngineLoop
	{
		public static IEnumerable<GameObject> Objects => GameObject.all.Where(g => !g.transform.root.gameObject.isPrefab);

		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Each("Start", true);
			Each("Update", false);
			MonoBehaviour.StepCoroutines();
			Each("LateUpdate", false);
			Input.Clear();
			Object.DestroyDue();
		}

		// Start before a behaviour's first Update; those made during this frame wait for the next.
		static void Each(string message, bool starting)
		{
			foreach (MonoBehaviour behaviour in GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
			{
				if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy || behaviour.started == starting)
					continue;
				behaviour.started = true;
				behaviour.Call(message);
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second; Unity measures the real time since the last frame, so
		/// game time here advances only with the frames the host runs.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		E = 101,
	}

	public static class Input
	{
		/// <summary>Host side: what the player presses and moves for the next frame.</summary>
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> ButtonsDown = new HashSet<int>();
		public static float MouseX, MouseY;

		public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => ButtonsDown.Contains(button);
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? MouseX : axisName == "Mouse Y" ? MouseY : 0f;

		internal static void Clear()
		{
			KeysDown.Clear();
			ButtonsDown.Clear();
			MouseX = MouseY = 0f;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>Kept in this file between runs; the host may point it elsewhere.</summary>
		public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "playerprefs.txt");
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
		public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(values[key]) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(FilePath);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// The context argument is ignored; Unity uses it to highlight the object in the editor.
		/// </summary>
		public static void Log(object message, Object context = null) => Console.WriteLine("[log] " + message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public enum CursorLockMode
	{
		None,
		Locked,
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	/// <summary>Editor drawing: there is no editor here, so it draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class HideInInspector : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, aspect = 16f / 9f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box around center of the given size, turning with its object.</summary>
	public class Collider : Component
	{
		/// <summary>
		/// Unity's Collider has no center or size; here every collider, whatever its subtype, is a
		/// box of these.
		/// </summary>
		public bool enabled = true;
		public Vector3 center, size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 e = size * 0.5f;
				return new Bounds(transform.position + r * center, 2f * (Vector3.Abs(r * new Vector3(e.x, 0f, 0f)) + Vector3.Abs(r * new Vector3(0f, e.y, 0f)) + Vector3.Abs(r * new Vector3(0f, 0f, e.z))));
			}
		}

		// Where the ray enters the box; a ray that starts inside it does not hit it.
		internal bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - transform.position) - center, d = inverse * direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float half = size[i] / 2f;
				if (d[i] == 0f && Mathf.Abs(o[i]) > half)
					far = float.NegativeInfinity;
				else if (d[i] != 0f)
				{
					float a = (-half - o[i]) / d[i], b = (half - o[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(a, b));
					far = Mathf.Min(far, Mathf.Max(a, b));
				}
			}
			distance = near;
			return near <= far && near >= 0f;
		}
	}

	public class BoxCollider : Collider { }

	public class CharacterController : Collider
	{
		/// <summary>
		/// Unity's CharacterController is a capsule set by height and radius; this stub treats it
		/// as a 1 by 2 by 1 box.
		/// </summary>
		public CharacterController() => size = new Vector3(1f, 2f, 1f);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		// The nearest enabled collider that the ray enters within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
				if (collider.enabled && collider.Raycast(origin, direction.normalized, out float distance) && distance <= maxDistance)
				{
					maxDistance = distance;
					hitInfo = new RaycastHit { collider = collider, distance = distance };
				}
			return hitInfo.collider != null;
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioRolloffMode rolloffMode;
		public int priority;
		public float minDistance, maxDistance, volume, spatialBlend;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Plays no sound and never clears isPlaying, whereas Unity's isPlaying turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		/// <summary>
		/// The rect and pivot are ignored, unlike Unity, where they choose the texture area and the
		/// sprite's origin.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	/// <summary>A real HTTP POST of the form's fields; a coroutine that yields it resumes with the reply.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly System.Threading.Tasks.Task<HttpResponseMessage> request;

		public WWW(string url, WWWForm form) => request = client.PostAsync(url, new FormUrlEncodedContent(form.fields));

		public bool isDone => request.IsCompleted;
		public string error => Wait() && request.IsFaulted ? request.Exception.InnerException.Message
			: request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
		public string text => Wait() && request.IsCompletedSuccessfully ? request.Result.Content.ReadAsStringAsync().Result : "";

		internal bool Wait()
		{
			((IAsyncResult)request).AsyncWaitHandle.WaitOne();
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>Host side: makes the named scene's objects as the editor saved them.</summary>
		public static Action<string> SceneBuilder;
		internal static bool loading;
		static string activeScene;

		public static Scene GetActiveScene() => new Scene { name = activeScene };

		/// <summary>
		/// The old scene is destroyed and the new one built within this call; Unity finishes a
		/// LoadScene in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.keep && go.transform.parentTransform == null)
					Object.DestroyNow(go);
			activeScene = sceneName;
			loading = true;
			try
			{
				SceneBuilder(sceneName);
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.transform.parentTransform == null)
					go.Wake();
		}
	}
}
