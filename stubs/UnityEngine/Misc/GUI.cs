// Stand-in for the Unity engine: the immediate-mode GUI and Gizmos calls, which draw nothing.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		readonly GUIStyleState m_Normal = new GUIStyleState();
		public GUIStyleState normal { get { return m_Normal; } }
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
