// Stand-in for 2D Toolkit (tk2d): a sprite that picks among the sprite names its host gives it,
// with a tint, a sorting order and bounds from its size; and the camera anchor the scripts read.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
	public Vector2 size = Vector2.one;
	[SerializeField] Color _color = Color.white;
	[SerializeField] int _spriteId;
	[SerializeField] int _sortingOrder;

	public Color color { get { return _color; } set { _color = value; } }
	public int spriteId { get { return _spriteId; } set { SetSprite(value); } }

	public int SortingOrder
	{
		get { return _sortingOrder; }
		set { _sortingOrder = value; var r = GetComponent<Renderer>(); if (r) r.sortingOrder = value; }
	}

	public int GetSpriteIdByName(string name) { return spriteNames.IndexOf(name); }

	public void SetSprite(int newSpriteId)
	{
		if (newSpriteId < 0 || newSpriteId >= spriteNames.Count) { Debug.LogError("tk2dSprite: no sprite with id " + newSpriteId); return; }
		_spriteId = newSpriteId;
	}

	// Local-space bounds of the sprite's mesh, centred on it (the transform's scale is not applied, as in tk2d).
	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f)); }
}

public class tk2dCameraAnchor : MonoBehaviour
{
}
