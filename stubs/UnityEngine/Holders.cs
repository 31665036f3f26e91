// Stand-in for UnityEngine's plain holders: Camera, Renderer, Material, Mesh, AudioSource, Animation, Animator, particles, Collider, settings, Screen, attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 1136 here; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity, fogStartDistance, fogEndDistance;
	}

	public static class Physics
	{
		public static Vector3 gravity;
	}

	public class Camera : Behaviour
	{
		public float farClipPlane;
		public static Camera main
		{
			get
			{
				var found = new List<Object>();
				foreach (GameObject root in Engine.roots.ToArray()) root.Collect(typeof(Camera), false, found, false);
				foreach (Camera c in found) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
		}
		/// <summary>
		/// Ignored here; Unity stores the value on the shader property.
		/// </summary>
		public void SetFloat(string propertyName, float value) { }
	}

	public class Renderer : Component
	{
		Material[] shared;
		public Material[] materials { get { return shared ?? (shared = new[] { new Material() }); } }
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		public Material sharedMaterial { get { return material; } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]).normalized;
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop here; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		string playing;
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { playing = ""; return true; }
		/// <summary>
		/// The played name stays current until another Play here, so isPlaying never ends by itself
		/// as it does in Unity.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		int state;
		public float speed = 1f;
		public void Play(string stateName) { state = StringToHash(stateName.Contains(".") ? stateName : "Base Layer." + stateName); }
		public void SetBool(string name, bool value) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = state }; }
		public static int StringToHash(string name)
		{
			int h = unchecked((int)2166136261);
			foreach (char ch in name) h = unchecked((h ^ ch) * 16777619);
			return h;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity;
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// A plain Collider has zero-size bounds at its position; Unity sizes them from the
		/// collider's shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo, e = size * 0.5f;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					lo = Vector3.Min(lo, p);
					hi = Vector3.Max(hi, p);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}
}
