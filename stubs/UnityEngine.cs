// Stand-in for the Unity engine (no registry serves it): the members that the game's scripts call,
// and the player loop that Unity runs, which the host (the example, the tests) drives frame by frame.
using System.Reflection;

namespace UnityEngine {

	public class Component {
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message){
			Console.WriteLine(message);
		}

		public void Invoke(string methodName, float time){
			PlayerLoop.invokes.Add((Time.time + time, this, methodName));
		}

		internal void call(string methodName){
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class GameObject {
		public string name;
		// No parents in this stand-in: an object is shown in the hierarchy when it is shown itself.
		public bool activeInHierarchy { get; private set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			PlayerLoop.objects.Add(this);
		}

		public void SetActive(bool value){
			activeInHierarchy = value;
		}

		/// <summary>
		/// Unlike Unity, which runs Awake and OnEnable at once on an active object, this calls
		/// neither.
		/// </summary>
		public T AddComponent<T>() where T : Component, new(){
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public struct Color {
		public float r, g, b;

		public Color(float r, float g, float b){
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public override string ToString(){
			return $"RGB({r}, {g}, {b})";
		}
	}

	public class Material {
		public Color color;

		public void CopyPropertiesFromMaterial(Material mat){
			color = mat.color;
		}
	}

	public class Renderer : Component {
		/// <summary>
		/// A plain field, unlike Unity, whose getter hands back a new array of copied materials.
		/// </summary>
		public Material[] materials;
	}

	// Kept in memory, as the game's menus leave them.
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0){
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value){
			ints[key] = value;
		}

		public static void DeleteAll(){
			ints.Clear();
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Mathf {
		public static float Round(float f){
			return (float)Math.Round(f);
		}
	}

	public static class PlayerLoop {
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(float due, MonoBehaviour script, string methodName)> invokes = new List<(float, MonoBehaviour, string)>();

		public static void Clear(){
			objects.Clear();
			invokes.Clear();
			Time.time = 0;
			Time.timeScale = 1;
		}

		// One frame: Start once, then Update, on each enabled script of a shown object; then the Invokes that are due.
		public static void RunFrame(float seconds){
			Time.deltaTime = seconds * Time.timeScale;
			foreach (GameObject gameObject in objects.ToArray()) {
				foreach (Component component in gameObject.components.ToArray()) {
					if (gameObject.activeInHierarchy && component is MonoBehaviour script && script.enabled) {
						if (!script.started) {
							script.started = true;
							script.call("Start");
						}
						script.call("Update");
					}
				}
			}
			Time.time += Time.deltaTime;
			foreach (var invoke in invokes.FindAll(invoke => invoke.due <= Time.time)) {
				invokes.Remove(invoke);
				invoke.script.call(invoke.methodName);
			}
		}
	}

}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

}
