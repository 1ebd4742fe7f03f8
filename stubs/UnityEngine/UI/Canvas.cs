// Stand-in for the Unity engine: Canvas and CanvasGroup (alpha kept within 0 and 1).
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
	}
}
