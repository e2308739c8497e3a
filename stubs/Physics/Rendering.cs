// Stand-in for the Unity engine (not Unity's code): meshes, renderers, materials, textures and the other drawing
// types. Nothing is drawn: they only keep what the game reads back.
namespace UnityEngine
{
	public class Mesh : Object
	{
		internal Vector3[] meshVertices = new Vector3[0];
		internal Vector2[] meshUV = new Vector2[0];
		internal int[] meshTriangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])meshVertices.Clone(); } set { meshVertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])meshUV.Clone(); } set { meshUV = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])meshTriangles.Clone(); } set { meshTriangles = (int[])value.Clone(); } }
		/// <summary>
		/// Unlike the other arrays here, and unlike Unity, which hands out copies, the colors array
		/// is returned and stored as is.
		/// </summary>
		public Color[] colors { get; set; } = new Color[0];

		public void Clear()
		{
			meshVertices = new Vector3[0];
			meshUV = new Vector2[0];
			meshTriangles = new int[0];
			colors = new Color[0];
		}

		public void RecalculateNormals() { }

		/// <summary>Local-space box around the vertices.</summary>
		internal Bounds LocalBounds()
		{
			return meshVertices.Length == 0 ? new Bounds(Vector3.zero, Vector3.zero) : Bounds.Around(meshVertices);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Unlike Unity, which duplicates an assigned shared mesh on first read, this returns the
		/// shared mesh itself, so edits reach every holder of it.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		private Material rendererMaterial;

		/// <summary>As in Unity, reading gives this renderer its own copy of a material it shares with others.</summary>
		public Material material
		{
			get
			{
				if (rendererMaterial == null)
					rendererMaterial = new Material { owner = this };
				else if (rendererMaterial.owner != this)
					rendererMaterial = new Material(rendererMaterial) { owner = this };
				return rendererMaterial;
			}
			set { rendererMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for an unknown shader name; this always gives a new shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal Renderer owner;

		internal Material() { }
		public Material(Shader shader) { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public void SetFloat(string name, float value) { }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }

		public bool useMipMap { get; set; }

		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		internal Sprite() { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos
	{
		public static Color color { set { } }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static Material skybox { get; set; }

		internal static void Reset()
		{
			fogColor = default(Color);
			skybox = null;
		}
	}
}
