// A stand-in for the Unity engine, written for this project: camera, renderers and materials, audio, animator and
// text mesh components, and blank placeholders for art assets (meshes, sprites, textures, shaders, clips).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DepthTextureMode { None = 0, Depth = 1 }

	/// <summary>A perspective camera looking along its forward axis.</summary>
	public sealed class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;

		public float fieldOfView = 60;
		public DepthTextureMode depthTextureMode;

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					if (go.tag != "MainCamera" || !go.IsLive) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		float HalfHeight => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		float Aspect => Screen.height == 0 ? 1 : (float)Screen.width / Screen.height;

		/// <summary>The ray from the camera through a pixel (z ignored); it starts on the near plane.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			Vector3 local = new Vector3(nx * HalfHeight * Aspect, ny * HalfHeight, 1);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * NearClipPlane, dir);
		}

		/// <summary>The pixel a world point shows at; z is its distance along the camera's forward axis.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(local.z) < 1E-06f) local.z = 1E-06f;
			float nx = local.x / (local.z * HalfHeight * Aspect), ny = local.y / (local.z * HalfHeight);
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, local.z);
		}
	}

	public class Shader : Object { }

	public class Texture : Object { }

	public class Mesh : Object { }

	public class Sprite : Object { }

	/// <summary>A sound placeholder; it plays for <see cref="length"/> seconds.</summary>
	public class AudioClip : Object
	{
		public float length { get; }

		public AudioClip(float length = 0) { this.length = length; }
	}

	/// <summary>Named shader properties (colours, floats, vectors, texture offsets) and the main texture.</summary>
	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		[NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		[NonSerialized] readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader?.name ?? "";
		}

		internal Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			foreach (var p in source.m_Vectors) m_Vectors[p.Key] = p.Value;
			foreach (var p in source.m_Floats) m_Floats[p.Key] = p.Value;
			foreach (var p in source.m_Offsets) m_Offsets[p.Key] = p.Value;
		}

		public Color GetColor(string name) => m_Vectors.TryGetValue(name, out Vector4 v) ? Color.FromVector(v) : default;
		public void SetColor(string name, Color value) => m_Vectors[name] = value.ToVector();
		public void SetVector(string name, Vector4 value) => m_Vectors[name] = value;
		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out Vector2 v) ? v : default;
		public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;
	}

	/// <summary>
	/// Draws nothing; holds the materials. Reading material/materials the first time gives this renderer its own
	/// copies, as the engine does; sharedMaterial is the material as assigned.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[1];
		[NonSerialized] bool m_Instanced;

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		public Material material
		{
			get => materials.Length > 0 ? m_Materials[0] : null;
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					for (int i = 0; i < m_Materials.Length; i++)
					{
						Material m = m_Materials[i];
						if (m != null) m_Materials[i] = new Material(m) { name = m.name + " (Instance)" };
					}
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set
			{
				m_Materials = (Material[])value.Clone();
				m_Instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	/// <summary>Plays nothing aloud: keeps the clip, volume and pitch, and records each Play and Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartedAt;
		[NonSerialized] internal readonly List<string> m_Record = new List<string>();

		public void Play()
		{
			m_Playing = clip != null;
			m_StartedAt = Time.time;
			m_Record.Add("Play " + (clip != null ? clip.name : "(none)"));
		}

		public void Stop()
		{
			m_Playing = false;
			m_Record.Add("Stop");
		}

		/// <summary>True from Play until Stop or until the clip's length has passed at this pitch.</summary>
		public bool isPlaying => m_Playing && clip != null && (Time.time - m_StartedAt) * Math.Abs(pitch) < clip.length;
	}

	public struct AnimatorStateInfo
	{
		internal string m_Tag;

		public bool IsTag(string tag) => m_Tag == tag;
	}

	/// <summary>
	/// Records the triggers set on it. Its current state carries the tag the host gave the last trigger
	/// (EngineHost.SetAnimatorState) for that many seconds, then the idle state with no tag.
	/// </summary>
	public class Animator : Behaviour
	{
		[NonSerialized] internal readonly List<string> m_Triggers = new List<string>();
		[NonSerialized] internal readonly Dictionary<string, (string tag, float seconds)> m_States = new Dictionary<string, (string, float)>();
		[NonSerialized] string m_Tag;
		[NonSerialized] float m_Until;

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
			if (m_States.TryGetValue(name, out var state))
			{
				m_Tag = state.tag;
				m_Until = Time.time + state.seconds;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { m_Tag = Time.time < m_Until ? m_Tag : null };
	}

	public sealed class CanvasRenderer : Component
	{
		float m_Alpha = 1;

		public float GetAlpha() => m_Alpha;
		public void SetAlpha(float alpha) => m_Alpha = alpha;
	}
}
