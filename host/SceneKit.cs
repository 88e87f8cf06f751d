// What the Unity editor does for a scene file: objects, components and serialized references, made in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

namespace FlipFlopHost
{
	static class SceneKit
	{
		public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component
		{
			return Obj(name, parent, x, y).AddComponent<T>();
		}

		// Sets a field or property, public or private, as the inspector would.
		public static void Set(object target, string member, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) {
					f.SetValue(target, value);
					return;
				}
				PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) {
					p.SetValue(target, value);
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		public static object Get(object target, string member)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
					return f.GetValue(target);
				PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null)
					return p.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		public static TextMeshPro Text(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
		{
			TextMeshPro t = Add<TextMeshPro>(name, parent, x, y);
			t.text = text;
			return t;
		}

		// A tappable button: collider, its label and a TWButton that sends message(argument) to target.
		public static TWButton Button(string name, Transform parent, GameObject target, string message, string label = null, string argument = "", float x = 0f, float y = 0f)
		{
			GameObject go = Obj(name, parent, x, y);
			TextMeshPro text = Add<TextMeshPro>(go);
			text.text = label ?? name;
			Add<BoxCollider>(go);
			TWButton b = Add<TWButton>(go);
			b.text = text;
			b.target = target;
			b.message = message;
			b.argument = argument ?? "";
			return b;
		}

		public static tk2dSprite Sprite(string name, Transform parent, float x = 0f, float y = 0f, params string[] spriteNames)
		{
			tk2dSprite s = Add<tk2dSprite>(name, parent, x, y);
			s.spriteNames.AddRange(spriteNames);
			return s;
		}

		public static GameObject Prefab(string name)
		{
			GameObject go = Obj(name);
			EngineHost.MakePrefab(go);
			return go;
		}

		public static List<T> List<T>(params T[] items) { return new List<T>(items); }
	}
}
