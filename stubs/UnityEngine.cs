// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Analytics): a scene of
// objects and components, a frame loop with coroutines and invokes, and log lines where the engine
// would reach a browser, scene files, an Android plugin or an analytics service. Only what the game's
// scripts, the example and the tests call.
#pragma warning disable 660, 661
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Plays the engine: Run lets game time pass in frames of 0.02 s, scaled by Time.timeScale.
	/// </summary>
	public static class Engine {

		internal static List<Transform> roots = new List<Transform> ();

		internal static List<Routine> routines = new List<Routine> ();

		internal static List<Object> doomed = new List<Object> ();

		static double now;

		const double frame = 0.02;

		internal class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal string name;
			internal double due;
		}

		public static void Run(float seconds){
			for (int i = (int)Math.Round (seconds / frame); i > 0; i--) {
				Time.deltaTime = (float)(frame * Time.timeScale);
				now += frame * Time.timeScale;
				var behaviours = Active (roots).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
				foreach (var b in behaviours.Where (b => !b.started)) {
					b.started = true;
					b.Call ("Start");
				}
				foreach (var b in behaviours)
					b.Call ("Update");
				foreach (var r in routines.ToList ())
					if (routines.Contains (r) && r.due <= now + 1e-6)
						Step (r);
				// Only destroyed GameObjects leave the scene; a destroyed component is never
				// removed or marked, so it still compares unequal to null, unlike Unity, which
				// removes it.
				foreach (var go in doomed.OfType<GameObject> ()) {
					(go.transform.up?.children ?? roots).Remove (go.transform);
					go.Kill ();
				}
				doomed.Clear ();
				routines.RemoveAll (r => r.owner == null);
			}
		}

		/// <summary>
		/// An empty scene, time running, level 0 loaded.
		/// </summary>
		public static void Reset(){
			roots.Clear ();
			routines.Clear ();
			doomed.Clear ();
			Time.timeScale = 1;
			Application.loadedLevel = 0;
		}

		internal static void Start(MonoBehaviour owner, IEnumerator steps, string name){
			var r = new Routine { owner = owner, steps = steps, name = name };
			routines.Add (r);
			Step (r);
		}

		static void Step(Routine r){
			if (r.steps.MoveNext ())
				r.due = now + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
			else
				routines.Remove (r);
		}

		/// <summary>
		/// The active objects under these transforms, depth first.
		/// </summary>
		internal static IEnumerable<GameObject> Active(IEnumerable<Transform> transforms){
			return transforms.Where (t => t.gameObject.activeSelf).SelectMany (t => Active (t.children).Prepend (t.gameObject));
		}
	}

	public class Object {

		public string name;

		internal bool destroyed;

		/// <summary>
		/// A destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b){
			return (object)a == null || a.destroyed ? (object)b == null || b.destroyed : (object)a == b;
		}

		public static bool operator !=(Object a, Object b){
			return !(a == b);
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj){
			if (obj != null)
				Engine.doomed.Add (obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			// The original must be a GameObject and the rotation is ignored, unlike Unity, which
			// clones any Object and applies the rotation.
			var copy = ((GameObject)original).Copy (null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			return copy;
		}

		public static Object FindObjectOfType(Type type){
			return Engine.Active (Engine.roots).SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
		}

		public static T FindObjectOfType<T>() where T : Object{
			return (T)FindObjectOfType (typeof(T));
		}

		internal Object Clone(){
			return (Object)MemberwiseClone ();
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";

		public Transform transform;

		internal List<Component> components = new List<Component> ();

		bool active = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.roots.Add (transform);
		}

		public bool activeSelf {
			get { return active; }
		}

		public void SetActive(bool value){
			active = value;
		}

		public T AddComponent<T>() where T : Component, new(){
			return (T)Add (new T ());
		}

		Component Add(Component component){
			component.gameObject = this;
			component.name = name;
			components.Add (component);
			(component as MonoBehaviour)?.Call ("Awake");
			return component;
		}

		public T GetComponentInChildren<T>() where T : Component{
			return Engine.Active (new [] { transform }).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Calls the method of that name on each behaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value){
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				b.Call (methodName, value);
		}

		/// <summary>
		/// Matches the name only, unlike Unity, which also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name){
			return Engine.Active (Engine.roots).FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return Engine.Active (Engine.roots).FirstOrDefault (g => g.tag == tag);
		}

		internal GameObject Copy(Transform parent){
			var copy = new GameObject (name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			foreach (var component in components.Skip (1))
				copy.Add ((Component)component.Clone ());
			foreach (var child in transform.children)
				child.gameObject.Copy (copy.transform);
			return copy;
		}

		internal void Kill(){
			destroyed = true;
			components.ForEach (c => c.destroyed = true);
			transform.children.ForEach (c => c.gameObject.Kill ());
		}
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}
	}

	public class Transform : Component {

		internal List<Transform> children = new List<Transform> ();

		internal Transform up;

		Vector3 local;

		public Vector3 forward = new Vector3 (0, 0, 1);

		public Transform parent {
			get { return up; }
			set {
				(up?.children ?? Engine.roots).Remove (this);
				up = value;
				(up?.children ?? Engine.roots).Add (this);
			}
		}

		/// <summary>
		/// World position; a child's follows its parent's.
		/// </summary>
		public Vector3 position {
			// Adds the parent's position only, unlike Unity, which also applies the parent's
			// rotation and scale.
			get { return up == null ? local : up.position + local; }
			set { local = up == null ? value : value - up.position; }
		}

		public Transform Find(string name){
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public void LookAt(Transform target){
			// Sets the stored forward only, unlike Unity, where LookAt turns the rotation and
			// forward follows from it.
			forward = (target.position - position).normalized;
		}
	}

	public class Collider : Component {
	}

	public class MonoBehaviour : Component {

		internal bool started;

		internal object Call(string method, params object[] args){
			return GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
		}

		public void StartCoroutine(IEnumerator routine){
			Engine.Start (this, routine, null);
		}

		public void StartCoroutine(string methodName, object value = null){
			Engine.Start (this, (IEnumerator)(value == null ? Call (methodName) : Call (methodName, value)), methodName);
		}

		public void StopCoroutine(string methodName){
			// Also cancels an InvokeRepeating of that name, and CancelInvoke likewise stops a
			// coroutine started under that name, unlike Unity, which keeps the two apart.
			CancelInvoke (methodName);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate){
			Engine.Start (this, Repeat (methodName, time, repeatRate), methodName);
		}

		public void CancelInvoke(string methodName){
			Engine.routines.RemoveAll (r => r.owner == this && r.name == methodName);
		}

		IEnumerator Repeat(string methodName, float time, float repeatRate){
			yield return new WaitForSeconds (time);
			while (true) {
				Call (methodName);
				yield return new WaitForSeconds (repeatRate);
			}
		}
	}

	/// <summary>
	/// Waits in game time, so it never comes due while Time.timeScale is 0.
	/// </summary>
	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y + z * z);
				return length == 0 ? this : new Vector3 (x / length, y / length, z / length);
			}
		}

		public override string ToString(){
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {

		/// <summary>
		/// Left at its default of all zeros, unlike Unity's identity, whose w is 1.
		/// </summary>
		public static Quaternion identity;
	}

	public static class Time {

		public static float timeScale = 1;

		public static float deltaTime;
	}

	public enum RuntimePlatform {
		Android
	}

	/// <summary>
	/// Levels are numbered in the order they are first loaded; level 0 is the scene the start builds.
	/// </summary>
	public static class Application {

		public static string productName = "Bike Rescue";

		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static int loadedLevel;

		static List<string> levels = new List<string> { "Main" };

		public static void OpenURL(string url){
			Debug.Log ("Application.OpenURL " + url);
		}

		public static void LoadLevel(string name){
			if (!levels.Contains (name))
				levels.Add (name);
			LoadLevel (levels.IndexOf (name));
		}

		public static void LoadLevel(int index){
			loadedLevel = index;
			// Logs the level only and leaves the scene in place, unlike Unity, which unloads the
			// current scene.
			Debug.Log ("Application.LoadLevel " + levels [index]);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working directory, read and written on each call.
	/// </summary>
	public static class PlayerPrefs {

		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Read(){
			return File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
		}

		public static int GetInt(string key, int defaultValue){
			return Read ().TryGetValue (key, out var value) ? int.Parse (value) : defaultValue;
		}

		public static void SetInt(string key, int value){
			var prefs = Read ();
			prefs [key] = "" + value;
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {

		public static void Log(object message){
			Console.WriteLine (message);
		}
	}

	public static class Random {

		static System.Random random = new System.Random ();

		public static int Range(int min, int max){
			return random.Next (min, max);
		}
	}

	/// <summary>
	/// There is no Android plugin here: a call writes a log line.
	/// </summary>
	public class AndroidJavaClass {

		string className;

		public AndroidJavaClass(string className){
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args){
			Debug.Log ("AndroidJavaClass " + className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}
	}

	public class WWW {

		public static string EscapeURL(string s){
			return System.Net.WebUtility.UrlEncode (s);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {

		public string text;
	}

	public class Image : Component {

		public float fillAmount = 1;
	}
}

namespace UnityEngine.Analytics {

	public static class Analytics {

		public static void CustomEvent(string customEventName){
			Debug.Log ("Analytics.CustomEvent " + customEventName);
		}
	}
}
