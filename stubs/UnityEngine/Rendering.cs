// Stand-in for the Unity engine (UnityEngine): Shader, Material, renderers and colliders as plain data (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			foreach (var kv in source.properties) properties[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		T Get<T>(string name, T fallback) => properties.TryGetValue(name, out object v) && v is T t ? t : fallback;
		public bool HasProperty(string name) => properties.ContainsKey(name);
		public void SetFloat(string name, float value) => properties[name] = value;
		public float GetFloat(string name) => Get(name, 0f);
		public void SetInt(string name, int value) => properties[name] = (float)value;
		public int GetInt(string name) => (int)Get(name, 0f);
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetVector(string name, Vector4 value) => properties[name] = value;
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public Texture GetTexture(string name) => Get<Texture>(name, null);
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName
		{
			get => sortingLayerID == 0 ? "Default" : SortingLayer.IDToName(sortingLayerID);
			set => sortingLayerID = SortingLayer.NameToID(value);
		}
		public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
		public Material sharedMaterial { get => material; set => mat = value; }
		public Material[] materials { get => new[] { material }; set => mat = value != null && value.Length > 0 ? value[0] : null; }
		public Material[] sharedMaterials { get => materials; set => materials = value; }

		// One world unit per scale unit, centred on the transform, unless a subclass knows better.
		protected virtual Vector3 localSize => Vector3.one;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 l = localSize;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(l.x * s.x), Mathf.Abs(l.y * s.y), Mathf.Abs(l.z * s.z)));
			}
		}
	}

	public static class SortingLayer
	{
		static readonly List<string> names = new List<string> { "Default" };
		public static int NameToID(string name)
		{
			if (string.IsNullOrEmpty(name) || name == "Default") return 0;
			int i = names.IndexOf(name);
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}
		public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";
		public static int GetLayerValueFromID(int id) => id;
	}

	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteDrawMode drawMode { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		protected override Vector3 localSize => sprite != null ? sprite.bounds.size : (Vector3)size;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}
}
