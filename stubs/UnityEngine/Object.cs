// Stand-in for the Unity engine (UnityEngine.Object): fake null, Instantiate with the clone's references
// remapped, Destroy at the end of the frame, DontDestroyOnLoad and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				EngineHost.QueueDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Concat<Object>(EngineHost.SceneObjects().Where(g => g.activeInHierarchy)).OfType<T>().ToArray();
		}
	}

	// Clones a GameObject hierarchy as Unity's Instantiate does: serialized fields copied, lists, arrays and
	// [Serializable] objects copied deep, references into the original hierarchy pointed at the clones.
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool suspended = EngineHost.suspended;
			EngineHost.suspended = true;
			GameObject clone = CloneObject(srcGo, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, pair.Value, map);
			foreach (var pair in map)
				if (pair.Value is Component c)
					SerializedFields.FillDefaults(c);
			Transform t = clone.transform;
			t.SetParent(parent, false);
			if (position.HasValue) {
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			EngineHost.suspended = suspended;
			EngineHost.Refresh(clone);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			src.transform.CopyTo(go.transform);
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(copy);
					if (c is Behaviour b)
						((Behaviour)copy).enabledField = b.enabledField;
					map[c] = copy;
				}
			foreach (Transform child in src.transform.children)
				CloneObject(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		public static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				bool engineType = SerializedFields.IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized)
						continue;
					if (!engineType && !SerializedFields.IsSerialized(f))
						continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, engineType));
				}
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map, bool shallow)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Delegate || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			if (value is Array arr) {
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(Copy(arr.GetValue(i), map, shallow), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(Copy(item, map, shallow));
				return list;
			}
			if (!shallow && type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && type.Assembly == typeof(Object).Assembly) {
				object copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

	static class SerializedFields
	{
		public static bool IsEngineType(Type t)
		{
			string ns = t.Namespace ?? "";
			return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") || t.Name.StartsWith("tk2d");
		}

		public static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		// Unity never leaves a serialized string, list, array or [Serializable] object null.
		public static void FillDefaults(object target, int depth = 0)
		{
			if (depth > 4 || IsEngineType(target.GetType()) && target is Component)
				return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized(f) || f.GetValue(target) != null)
						continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft == typeof(string))
						value = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1)
						value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						value = Activator.CreateInstance(ft);
					else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& !ft.IsGenericType && ft.Assembly == typeof(Object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null) {
						value = Activator.CreateInstance(ft);
						FillDefaults(value, depth + 1);
					}
					if (value != null)
						f.SetValue(target, value);
				}
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T so = Activator.CreateInstance<T>();
			SerializedFields.FillDefaults(so);
			return so;
		}
	}
}
