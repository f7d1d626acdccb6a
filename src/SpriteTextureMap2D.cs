/*
 * Draws one named picture from a texture atlas as a single quad. rebuild looks up the atlas named
 * after the material's main texture and reads the item's pixel rect, size and offset.
 * InitializeMesh then writes vertices and UVs from these into the filter's mesh. Setting a new
 * name and calling setSize both go back through rebuild.
 */
using UnityEngine;

// This component creates a sprite mesh using an atlas in the same material (shader) as specified.
// It's a lightweight solution as it doesn't require any meshes to be imported. Just hook up the
// texture and this script, then specify the name of the sprite.

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Sprites/SpriteTextureMap 2D")]
[ExecuteInEditMode]
public class SpriteTextureMap2D : ObjBase
{
	/// <summary>
	/// Cached atlas; rebuild reloads it only when the material's main texture name changes.
	/// </summary>
	private TextureMapPlist texMap = null;
	private TextureMapItem mapItem = null;
	
	/// <summary>
	/// setPictureName rebuilds only when a non-empty name differs from this one.
	/// </summary>
	private string lastPictureName = "";
	
	// Name of the sprite
	[SerializeField] private string pictureName = "none";
	
	/// <summary>
	/// Pivot as a fraction of size; the default puts it at the centre.
	/// </summary>
	[SerializeField] private Vector2 zero = Vector2.one / 2;
	[SerializeField] private Vector2 zeroOffset = Vector2.zero;
	
	// Sprite size
	
	private Vector2 size = Vector2.one;
	
	// Additional scale
	private Vector2 scale = Vector2.one;
	private Rect textureCoords = Rect.MinMaxRect(0.0f, 0.0f, 1.0f, 1.0f);

	
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
	/// <summary>
	/// Template copied into the filter when the filter has no mesh.
	/// </summary>
	private Mesh meshSample;

	void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	void Start()
	{
		rebuild();
	}

	// The sample mesh is this sprite's own and goes with it.
	void OnDestroy()
	{
		if (meshSample != null) DestroyImmediate(meshSample);
	}
	
	void Update()
	{
		// rebuild repeats every frame until the picture is found in the atlas.
		if (mapItem == null && pictureName != null)
		{
			rebuild();
		}
	}
	
	// Resizes the specified mesh to the specified sprite size and zero value, also taking texture coordinates into account.

	private static void ResizeMesh (Mesh mesh, Vector2 size, Vector2 zero, Rect textureCoords, bool rotated)
	{
		Vector3[] verts = new Vector3[]
		{ 
			new Vector3(0.0f, 0.0f, 0.0f), 
			new Vector3(0.0f, size.y, 0.0f), 
			new Vector3(size.x, size.y, 0.0f), 
			new Vector3(size.x, 0.0f, 0.0f) 
		};

		// Moves the pivot to the origin: size (100, 50) with zero (0.5, 0.5) gives a quad from
		// (-50, -25) to (50, 25).
		Vector3 newZero = Vector2.Scale(zero, size);
		for (int i = 0; i < verts.Length; i++)
		{
			verts[i] -= newZero;
		}
		
		float xMin = textureCoords.xMin;
		float xMax = textureCoords.xMax;
		float yMin = textureCoords.yMin;
		float yMax = textureCoords.yMax;
		
		// UV v is taken as 1 - y, turning the top-down atlas rect into bottom-up UV space.
		Vector2[] uvs = new Vector2[]
		{
			new Vector2(xMin, 1-yMax), 
			new Vector2(xMin, 1-yMin),
			new Vector2(xMax, 1-yMin),
			new Vector2(xMax, 1-yMax)
		};
		
		// For rotated atlas entries the UVs move one corner along, so the sideways region maps
		// onto the upright quad.
		if (rotated)
		{
			uvs = new Vector2[]
			{
				new Vector2(xMin, 1-yMin), 
				new Vector2(xMax, 1-yMin),
				new Vector2(xMax, 1-yMax),
				new Vector2(xMin, 1-yMax),
			};
		}
		
		int[] indices = new int[]
		{
			0,
			1,
			2,
			0,
			2,
			3,
		};

		mesh.vertices = verts;
		mesh.triangles = indices;
		mesh.uv = uvs;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}

	private static Mesh CreateMesh (Vector2 size, Vector2 zero, Rect textureCoords, bool rotated)
	{
		Vector3[] verts = new Vector3[]
		{ 
			new Vector3(0.0f, 0.0f, 0.0f), 
			new Vector3(0.0f, size.y, 0.0f), 
			new Vector3(size.x, size.y, 0.0f), 
			new Vector3(size.x, 0.0f, 0.0f), 
		};

		Vector3 newZero = Vector2.Scale(zero, size);
		for (int i = 0; i < verts.Length; i++)
		{
			verts[i] -= newZero;
		}
		
		float xMin = textureCoords.xMin;
		float xMax = textureCoords.xMax;
		float yMin = textureCoords.yMin;
		float yMax = textureCoords.yMax;
		
		Vector2[] uvs = new Vector2[]
		{
			new Vector2(xMin, 1-yMax), 
			new Vector2(xMin, 1-yMin),
			new Vector2(xMax, 1-yMin),
			new Vector2(xMax, 1-yMax)
		};
		
		if (rotated)
		{
			uvs = new Vector2[]
			{
				new Vector2(xMin, 1-yMin), 
				new Vector2(xMax, 1-yMin),
				new Vector2(xMax, 1-yMax),
				new Vector2(xMin, 1-yMax),
			};
		}
		
		int[] indices = new int[]
		{
			0,
			1,
			2,
			0,
			2,
			3,
		};

		return new Mesh { vertices = verts, uv = uvs, triangles = indices };
	}

	private void InitializeMesh()
	{
		if (meshFilter != null)
		{
			Vector2 newSize = new Vector2(size.x * scale.x, size.y * scale.y);
			bool isRotated = false;
			if (mapItem != null)
			{
				isRotated = mapItem.textureRotated;
			}
			// An existing mesh is resized in place; otherwise a copy of the sample is assigned, so
			// the template itself stays untouched.
			if (meshFilter.sharedMesh != null)
			{
				ResizeMesh(meshFilter.sharedMesh, newSize, (zero + zeroOffset), textureCoords, isRotated);
			}
			else
			{
				if (meshSample == null)
				{
					meshSample = CreateMesh(newSize, (zero + zeroOffset), textureCoords, isRotated);
				}
				meshFilter.sharedMesh = Instantiate(meshSample) as Mesh;
				ResizeMesh(meshFilter.sharedMesh, newSize, (zero + zeroOffset), textureCoords, isRotated);
			}
		}
	}

	private Rect NonNormalizedTextureCoords
	{
		get
		{
			Rect rect = textureCoords;
			Vector2 size = TextureSize;
			if (size != Vector2.zero)
			{
				rect.xMin *= size.x;
				rect.xMax *= size.x;
				rect.yMin *= size.y;
				rect.yMax *= size.y;
			}
			return rect;
		}
	}

	private Vector2 TextureSize
	{
		get
		{
			// Returns zero when the renderer, material or texture is missing; setTextureCoords
			// then keeps pixel values.
			if (meshRenderer == null) return Vector2.zero;
			Material mat = meshRenderer.sharedMaterial;
			if (mat == null) return Vector2.zero;
			Texture tex = mat.mainTexture;
			if (tex == null) return Vector2.zero;
			return new Vector2(tex.width, tex.height);
		}
	}

	public string PictureName
	{
		set
		{
			// Checks the stored name before value is assigned. If it differs from lastPictureName
			// and is non-empty, the mesh is cleared and detached so InitializeMesh builds a new
			// one.
			if (pictureName != lastPictureName && pictureName != null && pictureName.Length > 0)
			{
				if (meshFilter != null && meshFilter.sharedMesh != null)
				{
					meshFilter.sharedMesh.Clear();
					meshFilter.sharedMesh = null;
				}
			}
			setPictureName(value);
		}
		get { return pictureName; }
	}

	public Vector2 Zero
	{
		get
		{
			return Vector2.Scale(zero, size);
		}
		set
		{
			// Converts world units to a fraction of size; ignored while either size component is
			// zero.
			if (size.x != 0f && size.y != 0f)
			{
				zero = new Vector2( value.x / size.x, value.y / size.y);
			}
		}
	}
	
	public Vector2 ZeroOffset
	{
		get
		{
			return Vector2.Scale(zeroOffset, size);
		}
		set
		{
			if (size.x != 0f && size.y != 0f)
			{
				zeroOffset = new Vector2( value.x / size.x, value.y / size.y);
			}
		}
	}
	
	/// <summary>
	/// Stores the offset as a fraction, unlike the ZeroOffset setter, which takes units.
	/// </summary>
	public void setZeroOffset(Vector2 offset)
	{
		zeroOffset = offset;
	}
	
	public Vector2 getZeroOffset() 
	{
		return zeroOffset;
	}
	public void UpdateMesh()
	{
		rebuild();
	}

	private void setTextureCoords(Rect newTexCoords)
	{
		textureCoords = newTexCoords;
		Vector2 ts = TextureSize;
		if (ts != Vector2.zero)
		{
			// Converts pixels to 0..1: a rect from x 128 to 256 on a 512-wide texture becomes 0.25
			// to 0.5.
			textureCoords.xMin /= ts.x;
			textureCoords.xMax /= ts.x;
			textureCoords.yMin /= ts.y;
			textureCoords.yMax /= ts.y;
		}
	}
	
	private void setZero()
	{
		Vector2 offs = Vector2.zero;
	
		if (mapItem != null)
		{
			offs = mapItem.spriteOffset;
		}
		
		// Centre minus the atlas offset: size (100, 50) with offset (10, 0) gives Zero (40, 25),
		// stored as (0.4, 0.5).
		Zero = new Vector2(size.x / 2 - offs.x,  size.y / 2 - offs.y);
	}
	
	public void setPictureName(string str)
	{
		this.pictureName = str;
		if (pictureName != lastPictureName && pictureName != null && pictureName.Length > 0)
		{
			lastPictureName = pictureName;
			rebuild();
		}
	}
	
	public string getPictureName()
	{
		return pictureName;
	}
	
	public void Redraw()
	{
		rebuild();
	}
	
	private void rebuild()
	{
		string prefix = null;
		{
			if (renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null)
			{	
				prefix = renderer.sharedMaterial.mainTexture.name;
			}
		}
		if (texMap == null || texMap.getPlistFileName() != prefix) 
		{
			texMap = ResourceManager.getAtlas(prefix);
		}
		
		mapItem = texMap.getItem(pictureName);		
		// A found item sets coordinates, size and pivot before InitializeMesh, which reads all
		// three.
		if (mapItem != null)
		{		
			setTextureCoords(mapItem.textureRect);
			size = mapItem.spriteSize;
			setZero();
			InitializeMesh();
		}
		else
		{
			initEmpty();
		}
	}
	
	private void initEmpty()
	{
		// With size zero every vertex lands at the origin, so nothing shows while the picture is
		// missing; the Zero setter leaves the pivot as it was.
		size = Vector2.zero;
		setZero();
		InitializeMesh();
	}
	
	public TextureMapPlist getTexMap()
	{
		return texMap;	
	}
	
	public TextureMapItem getMapItem()
	{
		return mapItem;	
	}
	
	public Vector2 getSize()
	{
		return size;
	}
	
	public Vector2 getSourceSize()
	{
		Vector2 srcSize = Vector2.zero;
		
		if (mapItem != null)
		{
			srcSize = mapItem.spriteSourceSize;
		}
		
		return srcSize;
	}
	
	public Vector2 getOffset()
	{
		Vector2 spriteOffset = Vector2.zero;
		
		if (mapItem != null)
		{
			spriteOffset = mapItem.spriteOffset;
		}
		
		return spriteOffset;
	}
	
	public void setAlpha(float a)
	{
		// renderer.material gives this renderer its own material instance, so the alpha does not
		// change other sprites sharing the material.
		Color c = renderer.material.color;
		c.a = a;
		renderer.material.color = c;
	}
	
	public float getAlpha()
	{
		return renderer.material.color.a;
	}
	
	public void setSize(Vector2 size)
	{
		// Scale is the target over the atlas size: atlas size (100, 50) and target (200, 50) give
		// scale (2, 1).
		scale = new Vector2( size.x / this.size.x, size.y / this.size.y);
		rebuild();
	}
}
