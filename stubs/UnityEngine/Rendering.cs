// Stand-in for the game engine's drawing side (UnityEngine): cameras, renderers, materials, textures,
// lights, particles, animations and text meshes are plain objects that keep what is set on them and
// draw nothing. The orthographic camera's conversions between screen, viewport and world are real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// A new camera starts orthographic in this stub, unlike Unity, where a new camera starts
		/// in perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public Color backgroundColor;
		public RenderTexture targetTexture;
		public DepthTextureMode depthTextureMode;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.live)
					if (g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The orthographic mapping is used here even when orthographic is false and fieldOfView is
		/// set, unlike Unity, which projects a perspective camera through its field of view.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Transform t = transform;
			return t.position + t.right * ((v.x - 0.5f) * 2f * orthographicSize * aspect) + t.up * ((v.y - 0.5f) * 2f * orthographicSize) + t.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			return new Vector3(Vector3.Dot(d, t.right) / (2f * orthographicSize * aspect) + 0.5f, Vector3.Dot(d, t.up) / (2f * orthographicSize) + 0.5f, Vector3.Dot(d, t.forward));
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public enum DepthTextureMode { None, Depth }

	public class Renderer : Component
	{
		Material _shared;
		Material _own;
		public bool enabled = true;
		/// <summary>
		/// Visibility here means only enabled and active in the hierarchy, unlike Unity, where it
		/// means that some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return _shared; } set { _shared = value; _own = null; } }
		public Material material
		{
			get
			{
				if (_own == null) { _own = _shared == null ? new Material((Shader)null) : new Material(_shared); _shared = _own; }
				return _own;
			}
			set { _shared = _own = value; }
		}
		/// <summary>
		/// Only one material is kept and returned in this stub, and any later entries of an
		/// assigned array are dropped, unlike Unity, which keeps one material per submesh.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		/// <summary>
		/// The box here is centred on the object's position and sized by its world scale, unlike
		/// Unity, which builds the bounds from the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
		static readonly List<string> ids = new List<string>();
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, where a name that matches no
		/// shader gives null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public bool isSupported { get { return true; } }
		public static int PropertyToID(string name)
		{
			if (!ids.Contains(name)) ids.Add(name);
			return ids.IndexOf(name);
		}
		public static void SetGlobalVector(int id, Vector4 v) { globals[ids[id]] = v; }
		public static void SetGlobalVector(string name, Vector4 v) { globals[name] = v; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
		Material() { }

		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST", Vector2.one); } set { props["_MainTex_ST"] = value; } }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTextureOffset(string n, Vector2 o) { props[n + "_Offset"] = o; }
		public Vector2 GetTextureOffset(string n) { return Get(n + "_Offset", Vector2.zero); }
		public string[] shaderKeywords = new string[0];
		public void EnableKeyword(string k) { if (Array.IndexOf(shaderKeywords, k) < 0) shaderKeywords = shaderKeywords.Concat(new[] { k }).ToArray(); }
		public void DisableKeyword(string k) { shaderKeywords = shaderKeywords.Where(x => x != k).ToArray(); }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		Texture2D() : this(2, 2) { }
		public void Apply() { }
	}

	public class Cubemap : Texture { }

	public enum RenderTextureFormat { Default, ARGB32 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		RenderTexture() { }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
		/// <summary>
		/// The format argument is not passed on, so the texture keeps the default format, unlike
		/// Unity, which makes the texture in the asked format.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public bool Create() { return true; }
		public void Release() { }
	}

	public static class Graphics
	{
		/// <summary>
		/// Nothing is drawn or copied by these overloads, unlike Unity, where Blit renders the
		/// source into the destination, through the material if one is given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1f;
		public static Color ambientSkyColor;
		public static Color fogColor;
		public static float fogStartDistance, fogEndDistance;
		public static Material skybox;
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float duration = 1f;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		/// <summary>
		/// The argument is ignored in this stub and no child systems are started, unlike Unity,
		/// where true also plays the child particle systems.
		/// </summary>
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length = 1f;
	}

	// keeps its clips' states (the host names them), plays nothing
	public class Animation : Behaviour, IEnumerable
	{
		bool playing;
		public List<AnimationState> states = new List<AnimationState>();
		public int GetClipCount() { return states.Count; }
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				// An unknown name adds a new state here, unlike Unity, whose indexer gives null
				// for a clip the animation does not have.
				if (s == null) states.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool isPlaying { get { return playing; } }
		public bool Play() { playing = true; return true; }
		/// <summary>
		/// Play always answers true here, even for an unknown name, unlike Unity, which gives false
		/// when it cannot play the named clip.
		/// </summary>
		public bool Play(string name) { playing = true; return true; }
		public void Stop() { playing = false; }
	}

	public class Font : Object
	{
		public Material material = new Material((Shader)null);
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAlignment { Left, Center, Right }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Color color = Color.white;
		public float offsetZ;
		public float lineSpacing = 1f;
		public FontStyle fontStyle;
		public bool richText = true;
	}
}
