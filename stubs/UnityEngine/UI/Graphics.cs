// Stand-in for the Unity engine: the UI graphics (Graphic, Text, Image, RawImage) holding their values.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : Behaviour
	{
		Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}


	public class Text : Graphic
	{
		string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : Graphic
	{
		Sprite m_Sprite;
		bool m_PreserveAspect;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
		/// <summary>Sizes the rect to the sprite's pixel size, when the sprite has one.</summary>
		public void SetNativeSize()
		{
			if (m_Sprite != null && m_Sprite.rect.width > 0f && rectTransform != null)
				rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}

	public class RawImage : Graphic
	{
		Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}
}
