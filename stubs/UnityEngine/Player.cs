// Stand-in for the Unity engine's player loop: scenes, the lifecycle calls, frames, invokes, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>The part of the Unity player that the start drives: it registers scene builders, loads the first scene and runs frames.</summary>
	public static class Player {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static bool building;
		static string pendingLevel;

		public static bool HasQuit { get; internal set; }
		public static string LoadedLevel { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(o => !o.destroyed); } }

		public static void RegisterScene(string sceneName, Action builder) {
			sceneNames.Add(sceneName);
			builders[sceneName] = builder;
		}

		/// <summary>Loads a scene at once (the first scene, or a test's own).</summary>
		public static void LoadLevelNow(string sceneName) {
			foreach (GameObject go in objects.ToArray()) if (!go.kept && go.transform.parent == null) DestroyNow(go);
			objects.RemoveAll(o => o.destroyed);
			Action builder;
			if (!builders.TryGetValue(sceneName, out builder)) {
				Debug.Log("Scene '" + sceneName + "' couldn't be loaded: no builder is registered for it");
				return;
			}
			Console.WriteLine("[scene] " + sceneName);
			LoadedLevel = sceneName;
			var before = new HashSet<GameObject>(objects);
			building = true;
			try { builder(); } finally { building = false; }
			foreach (GameObject go in objects.ToArray()) if (!before.Contains(go)) AwakeObject(go);
			int index = sceneNames.IndexOf(sceneName);
			foreach (GameObject go in before) foreach (MonoBehaviour mb in Behaviours(go)) mb.Call("OnLevelWasLoaded", index);
		}

		internal static void LoadLevel(string sceneName) { pendingLevel = sceneName; }

		/// <summary>Ends every object, kept ones too, and starts time again: a fresh run in the same process.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			HasQuit = false;
			Time.time = 0;
		}

		/// <summary>Runs one frame: time moves on by Time.deltaTime, then Start, Update, invokes and coroutines, then destroys and a pending load.</summary>
		public static void Frame() {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; mb.Call("Start"); }
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) mb.Call("Update");
			foreach (MonoBehaviour mb in Live()) {
				foreach (var inv in mb.invokes.ToArray())
					if (inv.Key <= Time.time && !mb.destroyed) { mb.invokes.Remove(inv); mb.Call(inv.Value); }
				if (mb.gameObject.activeInHierarchy)
					foreach (IEnumerator routine in mb.coroutines.ToArray())
						if (!mb.destroyed && !Step(routine)) mb.coroutines.Remove(routine);
			}
			EndOfFrame();
			Input.EndFrame();
		}

		static void EndOfFrame() {
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null && !HasQuit) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		/// <summary>Moves a coroutine on unless what it waits for isn't done; false once it has ended.</summary>
		internal static bool Step(IEnumerator routine) {
			object waitingOn = routine.Current;
			if (waitingOn is WWW www && !www.isDone) return true;
			if (waitingOn is IEnumerator inner && Step(inner)) return true;
			return routine.MoveNext();
		}

		static List<MonoBehaviour> Live() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) list.AddRange(Behaviours(go));
			return list;
		}
		static IEnumerable<MonoBehaviour> Behaviours(GameObject go) {
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
		}

		internal static void ComponentAdded(Component c) {
			if (!building && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awake(mb);
		}
		static void Awake(MonoBehaviour mb) {
			if (mb.awoken) return;
			mb.awoken = true;
			mb.Call("Awake");
			if (mb.enabled) mb.Call("OnEnable");
		}
		static void AwakeObject(GameObject go) {
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in Behaviours(go)) Awake(mb);
		}

		internal static void ActivationChanged(GameObject go) {
			if (building) return;
			// Only the object itself: its children keep their own flags (SetActiveRecursively sets each one).
			if (!go.activeInHierarchy) {
				foreach (MonoBehaviour mb in Behaviours(go)) if (mb.awoken) { mb.Call("OnDisable"); mb.coroutines.Clear(); }
				return;
			}
			foreach (MonoBehaviour mb in Behaviours(go)) if (mb.awoken) { if (mb.enabled) mb.Call("OnEnable"); } else Awake(mb);
		}

		internal static void QueueDestroy(Object obj) { if (obj != null) destroyQueue.Add(obj); }

		static void DestroyNow(Object obj) {
			if (obj == null) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.parent = null;
				go.destroyed = true;
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("OnDisable");
					mb.Call("OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else obj.destroyed = true;
		}

		internal static void Quit() {
			foreach (MonoBehaviour mb in Live()) mb.Call("OnApplicationQuit");
			HasQuit = true;
		}
	}
}
