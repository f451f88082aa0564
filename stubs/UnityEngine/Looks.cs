// Stands in for the engine's look components (renderer, material, textures, meshes, text, colliders,
// animation, particles, GUILayout): they only keep state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material sharedMaterial;
		[System.NonSerialized] bool owned;

		public Material material
		{
			get
			{
				if (!owned)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					owned = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; owned = true; }
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureOffset;

		/// <summary>
		/// Starts with a white _Color; Unity's Material has no parameterless constructor and needs
		/// a Shader or a Material.
		/// </summary>
		public Material()
		{
			colors["_Color"] = new Color(1, 1, 1, 1);
		}

		public Material(Material copy)
		{
			name = copy.name;
			colors = new Dictionary<string, Color>(copy.colors);
			floats = new Dictionary<string, float>(copy.floats);
			textures = new Dictionary<string, Texture>(copy.textures);
			mainTextureOffset = copy.mainTextureOffset;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : default;
		public void SetColor(string n, Color c) => colors[n] = c;
		public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0;
		public void SetFloat(string n, float f) => floats[n] = f;
		public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
		public void SetTexture(string n, Texture t) => textures[n] = t;
		public bool HasProperty(string n) => colors.ContainsKey(n) || floats.ContainsKey(n) || textures.ContainsKey(n);
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Animation : Behaviour
	{
		public string defaultClip;
		public string playing { get; private set; }
		public bool isPlaying => playing != null;

		public void Play() => Play(defaultClip);
		/// <summary>
		/// Records any clip name; Unity's Play returns false and plays nothing for a missing clip.
		/// </summary>
		public void Play(string clip) => playing = clip;
		public void CrossFade(string clip, float fadeLength) => playing = clip;
	}

	public class ParticleSystem : Component
	{
		public int plays { get; private set; }
		/// <summary>
		/// Stays true after the first Play and never resets, unlike Unity, where isPlaying turns
		/// false once the system stops.
		/// </summary>
		public bool isPlaying => plays > 0;

		public void Play() => plays++;
	}

	public static class GUILayout
	{
		public static List<string> labels = new List<string>();

		public static void Label(string text) => labels.Add(text);
	}
}
