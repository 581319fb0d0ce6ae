// The start's scene-building helpers: no scene files here, so each scene's objects are made in code,
// blank placeholders named after the fields that the scripts read.
using System;
using System.Reflection;
using UnityEngine;

public static class SceneKit {
	public static GameObject Obj(string name, Transform parent = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component, new() {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A button named after the handler it invokes, as a player would find it.</summary>
	public static UIButton Button(MonoBehaviour script, string method, Transform parent) {
		UIButton b = Add<UIButton>(method, parent);
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	static bool Placeholder(Type t) {
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly);
	}

	/// <summary>
	/// Gives every public field of an engine or add-on type that is still empty a blank placeholder under the given parent,
	/// named after the field: an object carrying the field's component type. Arrays already sized by the script get one
	/// placeholder a slot (named field0, field1, ...); a null array gets the length given for it by name. Fields of the
	/// game's own behaviours are left to the scene, which wires them as the scene file would.
	/// </summary>
	public static void Fill(MonoBehaviour mb, Transform parent, params (string field, int length)[] arrays) {
		foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Type t = f.FieldType;
			if (t.IsArray && Placeholder(t.GetElementType())) {
				var arr = (Array)f.GetValue(mb);
				if (arr == null) {
					int n = Array.FindIndex(arrays, a => a.field == f.Name);
					if (n < 0) continue;
					arr = Array.CreateInstance(t.GetElementType(), arrays[n].length);
					f.SetValue(mb, arr);
				}
				for (int i = 0; i < arr.Length; i++)
					if (arr.GetValue(i) == null) arr.SetValue(Make(t.GetElementType(), f.Name + i, parent), i);
			} else if (Placeholder(t) && (f.GetValue(mb) as UnityEngine.Object) == null) {
				f.SetValue(mb, Make(t, f.Name, parent));
			}
		}
	}

	static object Make(Type t, string name, Transform parent) {
		GameObject go = Obj(name, parent);
		return t == typeof(GameObject) ? (object)go : t == typeof(Transform) ? go.transform : go.AddComponent(t);
	}
}
