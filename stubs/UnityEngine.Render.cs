// Stand-in for the engine's rendering, GUI and audio components: they keep what the scripts set and read;
// nothing is drawn and nothing is played aloud (plays and labels are recorded for the host).
using System.Collections.Generic;

namespace UnityEngine {

	public class Material : Object {
		public Color color = Color.white;
		public Material() { name = "Material"; }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() {
			vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0];
		}
		public void RecalculateNormals() {
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 f = Vector3.Cross(b - a, c - a);
				n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool ownMaterial;
		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material {
			get {
				if (!ownMaterial) {
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		[System.NonSerialized] bool ownMesh;
		public Mesh mesh {
			get {
				if (!ownMesh) {
					var copy = new Mesh();
					if (sharedMesh != null) {
						copy.vertices = (Vector3[])sharedMesh.vertices.Clone();
						copy.triangles = (int[])sharedMesh.triangles.Clone();
						copy.uv = (Vector2[])sharedMesh.uv.Clone();
						copy.normals = (Vector3[])sharedMesh.normals.Clone();
						copy.colors = (Color[])sharedMesh.colors.Clone();
					}
					sharedMesh = copy;
					ownMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; ownMesh = true; }
		}
	}

	public static class Graphics {
		public static int drawn;
		/// <summary>
		/// Only counts the call in drawn and draws nothing; Unity queues the mesh for rendering
		/// with the given position, rotation, material and layer.
		/// </summary>
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { drawn++; }
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class GUIStyleState { public Color textColor = Color.white; }

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize = 12;
	}

	/// <summary>GUI.Label records what it would draw this frame (text and colour).</summary>
	public static class GUI {
		public struct DrawnLabel { public Rect position; public string text; public Color color; }
		public static List<DrawnLabel> labels = new List<DrawnLabel>();
		public static void Label(Rect position, string text, GUIStyle style) {
			labels.Add(new DrawnLabel { position = position, text = text, color = style.normal.textColor });
		}
	}

	public class Projector : Behaviour {
		public float orthographicSize = 1, aspectRatio = 1;
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	/// <summary>Plays for the clip's length after Play; each Play is listed in <see cref="played"/>.</summary>
	public class AudioSource : Behaviour {
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		[System.NonSerialized] float startedAt = -1;
		public bool isPlaying {
			get { return startedAt >= 0 && clip != null && (Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); }
		}
		public void Play() {
			startedAt = Time.time;
			played.Add(clip == null ? "(no clip)" : clip.name);
		}
	}
}
