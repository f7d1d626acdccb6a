using UnityEngine;

// This component creates a quad mesh showing the material's whole texture, or the part of it given
// by TextureCoords (in texture pixels). The sibling of SpriteTextureMap2D, without an atlas.

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Sprite2D : ObjBase
{
	/// <summary>
	/// Pivot as a fraction of size. (0.5, 0.5) centres the quad.
	/// </summary>
	[SerializeField] private Vector2 zero = Vector2.one / 2;
	[SerializeField] private Vector2 size = Vector2.one;
	// UVs, 0..1.
	private Rect textureCoords = Rect.MinMaxRect(0.0f, 0.0f, 1.0f, 1.0f);

	void Start()
	{
		UpdateMesh();
	}

	public Vector2 Size
	{
		get { return size; }
	}

	public void setSize(Vector2 size)
	{
		this.size = size;
		UpdateMesh();
	}

	/// <summary>
	/// The shown part of the texture in pixels. Without a texture the rect is taken and given as
	/// UVs.
	/// </summary>
	public Rect TextureCoords
	{
		get
		{
			Rect rect = textureCoords;
			Vector2 ts = TextureSize;
			if (ts != Vector2.zero)
			{
				rect.xMin *= ts.x;
				rect.xMax *= ts.x;
				rect.yMin *= ts.y;
				rect.yMax *= ts.y;
			}
			return rect;
		}
		set
		{
			textureCoords = value;
			Vector2 ts = TextureSize;
			if (ts != Vector2.zero)
			{
				textureCoords.xMin /= ts.x;
				textureCoords.xMax /= ts.x;
				textureCoords.yMin /= ts.y;
				textureCoords.yMax /= ts.y;
			}
		}
	}

	private Vector2 TextureSize
	{
		get
		{
			if (renderer == null) return Vector2.zero;
			Material mat = renderer.sharedMaterial;
			if (mat == null) return Vector2.zero;
			Texture tex = mat.mainTexture;
			if (tex == null) return Vector2.zero;
			return new Vector2(tex.width, tex.height);
		}
	}

	// Rebuilds the quad from size, zero and textureCoords. As in SpriteTextureMap2D, UV y is
	// flipped as 1 - y.
	public void UpdateMesh()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null) return;

		Vector3[] verts = new Vector3[]
		{
			new Vector3(0.0f, 0.0f, 0.0f),
			new Vector3(0.0f, size.y, 0.0f),
			new Vector3(size.x, size.y, 0.0f),
			new Vector3(size.x, 0.0f, 0.0f)
		};
		Vector3 newZero = Vector2.Scale(zero, size);
		for (int i = 0; i < verts.Length; i++)
		{
			verts[i] -= newZero;
		}

		Vector2[] uvs = new Vector2[]
		{
			new Vector2(textureCoords.xMin, 1-textureCoords.yMax),
			new Vector2(textureCoords.xMin, 1-textureCoords.yMin),
			new Vector2(textureCoords.xMax, 1-textureCoords.yMin),
			new Vector2(textureCoords.xMax, 1-textureCoords.yMax)
		};

		int[] indices = new int[] { 0, 1, 2, 0, 2, 3 };

		if (meshFilter.sharedMesh == null)
		{
			meshFilter.sharedMesh = new Mesh();
		}
		Mesh mesh = meshFilter.sharedMesh;
		mesh.Clear();
		mesh.vertices = verts;
		mesh.triangles = indices;
		mesh.uv = uvs;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}

	public void Redraw()
	{
		UpdateMesh();
	}

	public float getAlfa()
	{
		return renderer.material.color.a;
	}

	public void setAlfa(float a)
	{
		// renderer.material gives this object its own material instance.
		Color c = renderer.material.color;
		c.a = a;
		renderer.material.color = c;
	}
}
