// Stand-in for the Unity engine's assets and built-in components: materials and textures (PNG
// through StbImageSharp / StbImageWriteSharp), renderers, meshes, camera, audio and animation
// whose state runs with the frames. Missing art and sound are blank placeholders made by the host.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { return 1; } }
		public virtual int height { get { return 1; } }
	}

	public class Texture2D : Texture
	{
		int w, h;
		byte[] rgba;

		public Texture2D(int width, int height) { w = width; h = height; rgba = new byte[width * height * 4]; }
		public override int width { get { return w; } }
		public override int height { get { return h; } }

		/// <summary>
		/// On data it cannot decode, this returns false and keeps the old size and pixels; Unity
		/// instead turns the texture into a small question-mark image.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				w = image.Width; h = image.Height; rgba = image.Data;
				return true;
			}
			catch (System.Exception) { return false; }
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public Material() { }

		/// <summary>
		/// Only the name, color, main texture and offset are copied here; Unity's copy also takes
		/// the shader and every other property.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		// As in Unity, the first read gives this renderer its own copy of the material.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public int vertexCount { get { return vertices.Length; } }
	}

	public class MeshFilter : Component { public Mesh sharedMesh; }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float time, delay;
		bool playing;
		readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

		public bool isPlaying { get { return playing && delay <= 0; } }
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float seconds) { playing = clip != null; time = 0; delay = seconds; }
		public void Stop() { playing = false; oneShots.Clear(); }
		public void PlayOneShot(AudioClip c) { oneShots.Add(new KeyValuePair<AudioClip, float>(c, c.length)); }

		/// <summary>The clips heard now (host-facing).</summary>
		public IEnumerable<AudioClip> Playing
		{
			get { return (isPlaying ? new[] { clip } : new AudioClip[0]).Concat(oneShots.Select(o => o.Key)); }
		}

		internal override void Tick(float dt)
		{
			if (playing && (delay -= dt) < 0)
			{
				time += dt;
				if (time >= clip.length) { if (loop) time = 0; else playing = false; }
			}
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				float left = oneShots[i].Value - dt;
				if (left <= 0) oneShots.RemoveAt(i);
				else oneShots[i] = new KeyValuePair<AudioClip, float>(oneShots[i].Key, left);
			}
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public bool enabled;
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> states;

		/// <summary>True when the last clip started with a crossfade (host-facing).</summary>
		public bool crossFading;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null || states.Count != clips.Count)
					states = clips.ToDictionary(c => c.name, c => states != null && states.ContainsKey(c.name) ? states[c.name] : new AnimationState { clip = c });
				return states;
			}
		}

		public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		/// <summary>
		/// The new name is ignored and the clip is found by its own name, whereas Unity adds it
		/// under newName.
		/// </summary>
		public void AddClip(AnimationClip c, string newName) { clips.Add(c); }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			Stop();
			s.enabled = true;
			crossFading = false;
			return true;
		}

		/// <summary>
		/// The fade length is ignored and the clip starts at once, where Unity blends over
		/// fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength)
		{
			if (Play(name)) crossFading = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0; }
		}

		/// <summary>
		/// A state stops once its time reaches the clip length, with no wrap mode, so no clip loops
		/// as it can in Unity.
		/// </summary>
		internal override void Tick(float dt)
		{
			foreach (AnimationState s in States.Values.Where(s => s.enabled))
				if ((s.time += dt) >= s.length) s.enabled = false;
		}
	}

	public class TextAsset : Object { public string text { get; set; } }
	public class Font : Object { }
	public class GUISkin : Object { }
	public class GUIStyle { }
}
