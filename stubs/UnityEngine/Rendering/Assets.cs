// Stand-in for the Unity engine: the render assets (Material, Texture, Texture2D, Sprite, Mesh) as plain holders of their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		internal object m_Owner; // the Renderer this instance was made for by Renderer.material
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
		}

		/// <summary>The "_Color" property (white when never set).</summary>
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return m_Offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
	}

	public class Texture : Object { }

	/// <summary>Holds its bytes as plain data; nothing is decoded.</summary>
	public class Texture2D : Texture
	{
		byte[] m_Data = new byte[0];

		public Texture2D(int width, int height) { }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			m_Data = (byte[])data.Clone();
			return true;
		}

		public byte[] GetRawTextureData() { return (byte[])m_Data.Clone(); }
	}

	public sealed class Sprite : Object
	{
		Rect m_Rect;

		public Sprite() { }
		public Rect rect { get { return m_Rect; } }
	}

	public sealed class Mesh : Object
	{
		internal object m_Owner; // the MeshFilter this instance was made for by MeshFilter.mesh
		Vector3[] m_Vertices = new Vector3[0];

		public Mesh() { }
		internal Mesh(Mesh source) { name = source.name; m_Vertices = source.m_Vertices; }

		/// <summary>A copy of the vertices, both ways, as in the engine.</summary>
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
	}
}
