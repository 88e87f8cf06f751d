// Stand-in for the object-pool extensions (ObjectPool: Spawn / Recycle): a recycled instance of a prefab
// is deactivated and kept under a pool object, and the next Spawn of that prefab reuses it; Spawn places
// the object at localPosition (zero when not given) with no rotation under parent.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();
	static GameObject root;

	public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 localPosition)
	{
		GameObject obj = null;
		if (pooled.TryGetValue(prefab, out var list))
		{
			list.RemoveAll(o => !o);
			if (list.Count > 0) { obj = list[list.Count - 1]; list.RemoveAt(list.Count - 1); }
		}
		if (obj)
		{
			obj.transform.SetParent(parent, false);
			obj.transform.localPosition = localPosition;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = prefab.transform.localScale;
			obj.SetActive(true);
		}
		else
		{
			obj = Object.Instantiate(prefab, parent);
			obj.transform.localPosition = localPosition;
			obj.transform.localRotation = Quaternion.identity;
		}
		spawned[obj] = prefab;
		return obj;
	}

	public static GameObject Spawn(this GameObject prefab, Transform parent) { return Spawn(prefab, parent, Vector3.zero); }
	public static T Spawn<T>(this T prefab, Transform parent, Vector3 localPosition) where T : Component { return Spawn(prefab.gameObject, parent, localPosition).GetComponent<T>(); }
	public static T Spawn<T>(this T prefab, Transform parent) where T : Component { return Spawn(prefab.gameObject, parent).GetComponent<T>(); }

	// An object that did not come from Spawn is destroyed instead.
	public static void Recycle(this GameObject obj)
	{
		if (!spawned.TryGetValue(obj, out var prefab)) { Object.Destroy(obj); return; }
		spawned.Remove(obj);
		foreach (var gone in new List<GameObject>(spawned.Keys)) if (!gone) spawned.Remove(gone);
		if (!root) root = new GameObject("ObjectPool");
		obj.transform.SetParent(root.transform, false);
		obj.SetActive(false);
		if (!pooled.TryGetValue(prefab, out var list)) pooled[prefab] = list = new List<GameObject>();
		list.Add(obj);
	}

	public static void Recycle<T>(this T obj) where T : Component { Recycle(obj.gameObject); }
}
