// Stand-in for the Unity engine: renderers, materials, textures, cameras and lights; they keep what is set and draw nothing.
namespace UnityEngine
{
	/// <summary>
	/// Renderers, cameras and lights keep what is set and draw nothing. Renderer.material and
	/// sharedMaterial share one array here, unlike Unity, where material hands back a copy made for
	/// that renderer.
	/// </summary>
	public class Renderer : Component
	{
		Material[] mats = { new Material() };

		public bool enabled { get; set; } = true;
		public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
		public Material[] sharedMaterials { get { return mats; } set { mats = value; } }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Bounds bounds { get { return new Bounds(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Mesh : Object { }

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public void SetColor(string name, Color value) { }
		public void SetFloat(string name, float value) { }
		public void SetTexture(string name, Texture value) { }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>
		/// Succeeds for any non-empty data without decoding it or resizing the texture, unlike
		/// Unity.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public byte[] EncodeToJPG(int quality) { return new byte[0]; }
		public Color[] GetPixels() { return new Color[0]; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return new Color[0]; }
		public void SetPixels(Color[] colors) { }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
	}

	public enum DepthTextureMode { None = 0 }

	public class Camera : Behaviour
	{
		public static Camera main { get { return (Camera)System.Array.Find(FindObjectsOfType(typeof(Camera)), c => ((Camera)c).tag == "MainCamera"); } }

		public DepthTextureMode depthTextureMode { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
		/// <summary>
		/// Always the origin here, whereas Unity projects the point through the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return Vector3.zero; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position; }
		public void Render() { }
	}

	public class GUILayer : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
	}

	public enum LightRenderMode { ForcePixel = 1, ForceVertex = 2 }

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightRenderMode renderMode { get; set; }
	}

	public static class RenderSettings
	{
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
	}
}
