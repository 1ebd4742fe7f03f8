// Stand-in for the Unity engine: the render assets (Material, Texture, Texture2D, Sprite, Mesh) as plain holders of their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		internal object m_Owner; // the Renderer this instance was made for by Renderer.material
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		/// <summary>The "_Color" property (white when never set).</summary>
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return m_Textures.TryGetValue("_MainTex", out Texture t) ? t : null; } set { m_Textures["_MainTex"] = value; } }

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return m_Offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	/// <summary>Holds its bytes as plain data; nothing is decoded beyond a PNG's size.</summary>
	public class Texture2D : Texture
	{
		byte[] m_Data = new byte[0];

		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			m_Data = (byte[])data.Clone();
			// PNG: 8-byte signature, then the IHDR chunk with the big-endian width and height.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		public byte[] GetRawTextureData() { return (byte[])m_Data.Clone(); }
	}

	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;

		public Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_Texture = texture, m_Rect = rect }; }
		public Texture2D texture { get { return m_Texture; } }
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
