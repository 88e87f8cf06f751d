// Stand-in for TextMesh Pro (TMPro): text components that hold what the scripts set on them
// (text, color, font, size, alignment, culling, sorting); nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 257, Left = 513, Center = 514
	}

	public class TMP_FontAsset : ScriptableObject
	{
	}

	// As in TextMesh Pro, every text is a UI Graphic (its color is the Graphic's color).
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = "";
		[SerializeField] protected float m_fontSize = 36f;
		[SerializeField] protected TMP_FontAsset m_fontAsset;
		[SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

		public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
		public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; } }
		public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
	}

	public class TextMeshPro : TMP_Text
	{
		[SerializeField] int m_sortingOrder;
		[SerializeField] int m_sortingLayerID;
		public bool enableCulling;

		// TextMeshPro keeps its sorting on the object's Renderer when there is one.
		public int sortingOrder
		{
			get { var r = GetComponent<Renderer>(); return r ? r.sortingOrder : m_sortingOrder; }
			set { m_sortingOrder = value; var r = GetComponent<Renderer>(); if (r) r.sortingOrder = value; }
		}

		public int sortingLayerID
		{
			get { var r = GetComponent<Renderer>(); return r ? r.sortingLayerID : m_sortingLayerID; }
			set { m_sortingLayerID = value; var r = GetComponent<Renderer>(); if (r) r.sortingLayerID = value; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
