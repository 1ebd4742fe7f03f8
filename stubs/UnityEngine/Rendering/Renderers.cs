// Stand-in for the Unity engine: Renderer and its kinds, MeshFilter and TextMesh, holding their values (material and mesh give each component its own copy on first use).
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1 }

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material material
		{
			get { if (m_Materials.Length == 0) m_Materials = new Material[1]; return Own(0); }
			set { sharedMaterial = value; }
		}

		Material Own(int i)
		{
			Material m = m_Materials[i];
			if (m == null || !ReferenceEquals(m.m_Owner, this))
			{
				m = m == null ? new Material() : new Material(m) { name = m.name + " (Instance)" };
				m.m_Owner = this;
				m_Materials[i] = m;
			}
			return m;
		}

		/// <summary>World box of the MeshFilter's vertices when there are some, else a unit cube scaled by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Vector3[] v = filter != null && filter.sharedMesh != null ? filter.sharedMesh.vertices : null;
				if (v == null || v.Length == 0)
				{
					Vector3 s = transform.lossyScale;
					return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				}
				Bounds b = new Bounds(transform.TransformPoint(v[0]), Vector3.zero);
				for (int i = 1; i < v.Length; i++) b.Encapsulate(transform.TransformPoint(v[i]));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public sealed class TrailRenderer : Renderer
	{
		float m_Time = 5f;
		public float time { get { return m_Time; } set { m_Time = value; } }
		/// <summary>
		/// The body is empty because this stub keeps no trail points, unlike Unity, where Clear
		/// removes the points the trail has laid down.
		/// </summary>
		public void Clear() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null || !ReferenceEquals(m_Mesh.m_Owner, this))
				{
					m_Mesh = m_Mesh == null ? new Mesh() : new Mesh(m_Mesh) { name = m_Mesh.name + " Instance" };
					m_Mesh.m_Owner = this;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	public sealed class TextMesh : Component
	{
		string m_Text = "";
		FontStyle m_FontStyle;
		Color m_Color = Color.white;
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
