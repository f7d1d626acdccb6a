// Stand-in for the Unity engine: Renderer, MeshRenderer, Material, Texture, Texture2D, Mesh, MeshFilter (state only, nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material shared;

		public Material sharedMaterial { get { return shared; } set { shared = value; } }

		/// <summary>As Unity: the first get makes this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if ((object)shared != null && !ReferenceEquals(shared.owner, this))
				{
					Material m = new Material(shared);
					m.name = shared.name + " (Instance)";
					m.owner = this;
					shared = m;
				}
				return shared;
			}
			set
			{
				shared = value;
				if ((object)value != null) value.owner = this;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		internal Renderer owner;

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		/// <summary>A blank material (white, no texture); used by the engine stand-in's resources and by hosts.</summary>
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	public class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];

		public Vector3[] vertices { get { return verts; } set { verts = value ?? new Vector3[0]; } }
		public Vector2[] uv { get { return uvs; } set { uvs = value ?? new Vector2[0]; } }
		public int[] triangles { get { return tris; } set { tris = value ?? new int[0]; } }

		public void Clear()
		{
			verts = new Vector3[0];
			uvs = new Vector2[0];
			tris = new int[0];
		}
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }

		/// <summary>As Unity: the first get makes this filter its own copy of the shared mesh (a new mesh if none).</summary>
		public Mesh mesh
		{
			get
			{
				if (shared == null)
				{
					shared = new Mesh();
					shared.owner = this;
				}
				else if (!ReferenceEquals(shared.owner, this))
				{
					Mesh m = new Mesh();
					m.name = shared.name + " Instance";
					m.vertices = (Vector3[])shared.vertices.Clone();
					m.uv = (Vector2[])shared.uv.Clone();
					m.triangles = (int[])shared.triangles.Clone();
					m.owner = this;
					shared = m;
				}
				return shared;
			}
			set
			{
				shared = value;
				if ((object)value != null) value.owner = this;
			}
		}
	}
}
