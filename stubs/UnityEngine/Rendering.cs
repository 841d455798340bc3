// Stand-ins for Unity's rendering types: Shader, Material, Texture2D, Sprite, Mesh and the
// renderers (Renderer, SpriteRenderer, MeshRenderer, MeshFilter, TextMesh, GUIText).
// Headless: nothing is drawn; each holds the values the game gives it.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		/// <summary>The same shader object for the same name, as shaders are assets.</summary>
		public static Shader Find(string name)
		{
			lock (found)
			{
				if (!found.TryGetValue(name, out Shader shader)) found[name] = shader = new Shader(name);
				return shader;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
		}

		public Shader shader { get; set; }

		public void SetFloat(string name, float value) { floats[name] = value; }

		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect textureRect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>In local units around the pivot, as Unity's.</summary>
		public Bounds bounds
		{
			get
			{
				Rect r = textureRect;
				var center = new Vector3((r.width / 2f - pivot.x) / pixelsPerUnit, (r.height / 2f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, new Vector3(r.width / pixelsPerUnit, r.height / pixelsPerUnit, 0f));
			}
		}

		/// <summary>The pivot is given normalised (0..1 of the rect), as Unity's; the sprite takes the texture's name.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite
			{
				texture = texture,
				textureRect = rect,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				pixelsPerUnit = pixelsPerUnit,
				name = texture == null ? "" : texture.name
			};
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] meshVertices = new Vector3[0];

		/// <summary>A copy, as Unity's: changes count once assigned back.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])meshVertices.Clone(); }
			set { meshVertices = (Vector3[])value.Clone(); }
		}

		public Bounds bounds { get; private set; }

		public void RecalculateBounds()
		{
			if (meshVertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = meshVertices[0], max = meshVertices[0];
			foreach (Vector3 v in meshVertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) / 2f, max - min);
		}
	}

	public class Renderer : Behaviour
	{
		Material shared;
		bool instanced;

		internal override void ResetRuntime()
		{
			instanced = false;
		}

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; instanced = false; }
		}

		/// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!instanced && shared != null)
				{
					shared = new Material(shared) { name = shared.name + " (Instance)" };
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}

		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		Mesh ownMesh;

		internal override void ResetRuntime()
		{
			ownMesh = null;
		}

		public Mesh sharedMesh { get; set; }

		/// <summary>The filter's own copy of its mesh, made on first use, as in Unity.</summary>
		public Mesh mesh
		{
			get
			{
				if (ownMesh == null)
				{
					ownMesh = new Mesh { name = sharedMesh == null ? "" : sharedMesh.name + " Instance" };
					if (sharedMesh != null) ownMesh.vertices = sharedMesh.vertices;
					ownMesh.RecalculateBounds();
					sharedMesh = ownMesh;
				}
				return ownMesh;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
