// Stands in for Unity's rendering, audio, physics, particle, IMGUI and uGUI parts: plain holders of what the scripts set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// a plain orthographic camera: screen and world are mapped through its position and orthographicSize
	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first enabled camera on an active object, in creation order and whatever its
		/// tag; Unity returns only a camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in StandIn.s_gameObjects)
					if (go.activeInHierarchy)
						foreach (Component c in go.m_components)
							if (c is Camera camera && camera.m_enabled && !camera.m_destroyed)
								return camera;
				return null;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }

		/// <summary>
		/// Ignores the camera's rotation and its orthographic flag, and z is the world-z offset
		/// rather than Unity's distance from the camera.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			return new Vector3(p.x / (2f * orthographicSize * aspect) + 0.5f, p.y / (2f * orthographicSize) + 0.5f, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx = (position.x / Screen.width - rect.x) / rect.width, vy = (position.y / Screen.height - rect.y) / rect.height;
			return transform.position + new Vector3((vx - 0.5f) * 2f * orthographicSize * aspect, (vy - 0.5f) * 2f * orthographicSize, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f)); }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Gives back the very instance that was set; Unity's material getter clones the shared
		/// material for this renderer.
		/// </summary>
		public Material material { get; set; }
		public Material[] sharedMaterials { get { return material == null ? new Material[0] : new[] { material }; } }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		/// <summary>
		/// A zero-size box at the transform's position, where Unity's bounds enclose the drawn
		/// geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void Clear() { }
	}

	public class ParticleSystem : Component
	{
		public float duration { get; internal set; }
		public int particleCount { get { return 0; } }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying then stays true, as nothing here stops the system or emits particles.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class MeshCollider : Collider { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public Vector2 offset { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public static class Physics
	{
		/// <summary>
		/// Never hits: no physics scene exists here.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get; internal set; }
	}

	public class AudioListener : Behaviour { }

	// plays in unscaled time until the clip's length passed (or forever when looping), or until Stop
	public class AudioSource : Behaviour
	{
		bool m_playing;
		float m_start;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return m_playing && clip != null && (loop || Time.unscaledTime - m_start < clip.length); } }
		public float time { get { return isPlaying && clip.length > 0f ? (Time.unscaledTime - m_start) % clip.length : 0f; } }

		public void Play()
		{
			m_playing = true;
			m_start = Time.unscaledTime;
		}

		public void Stop() { m_playing = false; }
	}

	// no clips exist here
	public class Animation : Behaviour
	{
		public AnimationClip GetClip(string name) { return null; }
		public IEnumerator GetEnumerator() { return new List<AnimationState>().GetEnumerator(); }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		internal AnimationState() { }
		public string name { get; internal set; }
	}

	public class Shader : Object
	{
		Shader() { }
		/// <summary>
		/// Yields a shader for any name, where Unity gives null for one it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			m_colors = new Dictionary<string, Color>(source.m_colors);
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public void SetColor(string name, Color color) { m_colors[name] = color; }
	}

	public class Texture : Object
	{
		internal int m_width, m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	// keeps its pixels; EncodeToPNG gives them as raw RGBA bytes, LoadImage takes a PNG's size from its header
	public class Texture2D : Texture
	{
		Color[] m_pixels;

		Texture2D() : this(0, 0) { }

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height)
				m_pixels[y * m_width + x] = color;
		}

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var bytes = new byte[m_pixels.Length * 4];
			for (int i = 0; i < m_pixels.Length; i++)
			{
				Color32 c = m_pixels[i];
				bytes[i * 4] = c.r;
				bytes[i * 4 + 1] = c.g;
				bytes[i * 4 + 2] = c.b;
				bytes[i * 4 + 3] = c.a;
			}
			return bytes;
		}

		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(signature))
				return false;
			m_width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			m_height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			m_pixels = new Color[m_width * m_height];
			return true;
		}
	}

	public class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture { get; internal set; }
	}

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Mesh : Object
	{
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return 0; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	// IMGUI draws nothing here
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void Label(Rect position, Texture image, GUIStyle style) { }
	}

	public static class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}

	public sealed class GUILayoutOption { }

	public class GUIStyle
	{
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Only a value kept in memory, not the system clipboard as in Unity.
		/// </summary>
		public static string systemCopyBuffer { get; set; } = "";
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Image : MonoBehaviour { }
}
