// Stand-in for the Unity engine (not the engine itself): cameras, renderers, art, sound and resources.
// Nothing is drawn or heard: textures and clips are blank placeholders, and what plays is recorded for the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				var cams = EngineHost.Components<Camera>();
				Camera tagged = null, first = null;
				foreach (var c in cams)
					if (c.enabled)
					{
						if (c.tag == "MainCamera" && !tagged) tagged = c;
						if (!first) first = c;
					}
				// When no enabled camera is tagged MainCamera, this stub falls back to the first
				// enabled camera, while Unity returns null.
				return tagged ?? first;
			}
		}

		// Camera space point for viewport (vx, vy) at depth z.
		Vector3 ViewportToLocal(float vx, float vy, float z)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
			return new Vector3((vx * 2 - 1) * h * aspect, (vy * 2 - 1) * h, z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + transform.rotation * ViewportToLocal(p.x / Screen.width, p.y / Screen.height, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * l.z;
			return new Vector3((l.x / (h * aspect) + 1) / 2, (l.y / h + 1) / 2, l.z);
		}

		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic)
				return new Ray(transform.position + transform.rotation * ViewportToLocal(v.x, v.y, 0), transform.forward);
			return new Ray(transform.position, transform.rotation * ViewportToLocal(v.x, v.y, 1));
		}
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class MovieTexture : Texture
	{
		public float duration = 1;
		public bool loop;
		public AudioClip audioClip;
		float endTime = -1;
		public bool isPlaying { get { return endTime >= 0 && (loop || Time.time < endTime); } }
		public void Play() { endTime = Time.time + duration; EngineHost.Played.Add("movie " + name); }
		public void Stop() { endTime = -1; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		// The clip loops; one-shots don't.
		float endTime = -1, shotEnd = -1;
		public bool isPlaying { get { return endTime >= 0 && (loop || Time.time < endTime) || Time.time < shotEnd; } }
		public void Play()
		{
			if (clip == null) return;
			endTime = Time.time + clip.length;
			EngineHost.Played.Add("sound " + clip.name);
		}
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1); }
		/// <summary>
		/// volumeScale is ignored here, while Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot == null) return;
			shotEnd = Math.Max(shotEnd, Time.time + shot.length);
			EngineHost.Played.Add("sound " + shot.name);
		}
		public void Stop() { endTime = shotEnd = -1; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { if (source != null) { color = source.color; mainTexture = source.mainTexture; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
		public float startWidth, endWidth;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		/// <summary>
		/// Both bodies are empty in this stub, while Unity recomputes the mesh bounds and normals
		/// from its vertices.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public static class Graphics
	{
		// No renderer: the mesh is only counted, for the host to see that something was drawn.
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { EngineHost.MeshesDrawn++; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Text from Data/Resources/<path>.xml or .txt; any other asset is a blank placeholder named after the path.
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				foreach (var ext in new[] { ".xml", ".txt" })
				{
					var file = Path.Combine(Application.dataPath, "Resources", path + ext);
					if (File.Exists(file)) return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				}
				return null;
			}
			// For these types the result is never null, while Unity returns null when no asset
			// exists at the path.
			var placeholder = (T)Activator.CreateInstance(typeof(T), true);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}
}
