// Stand-in for the Unity engine: rendering, camera, GUI, audio, particle and animation components. They keep the
// values the scripts set and draw or sound nothing; Animation advances its clips' time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object { }

	public class Material : Object
	{
		internal Renderer owner;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source)
		{
			if (source is null) return;
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// As in Unity, the first use of material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (sharedMaterial is null || !ReferenceEquals(sharedMaterial.owner, this))
					sharedMaterial = new Material(sharedMaterial) { owner = this };
				return sharedMaterial;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (var c in Engine.cameras)
					if (!c.destroyed && c.isEnabled && c.go.activeH) return c;
				return null;
			}
		}

		// Plain perspective: the camera looks down its +z, aspect from the screen.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var t = transform;
			var d = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			if (Math.Abs(d.z) < 1e-6f) return new Vector3(0.5f, 0.5f, d.z);
			return new Vector3(0.5f + 0.5f * d.x / (d.z * h * aspect), 0.5f + 0.5f * d.y / (d.z * h), d.z);
		}
	}

	public class Light : Behaviour { }

	public class LensFlare : Behaviour
	{
		public float brightness = 1;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class AudioSource : Behaviour
	{
		public bool loop, mute;
		public float volume = 1, pitch = 1;
		bool playing;
		int playFrame;
		// clips are missing art: a one-shot sound ends with the frame it started in, a looping one plays on
		public bool isPlaying => playing && (loop || Engine.frameCount == playFrame);
		public void Play() { playing = true; playFrame = Engine.frameCount; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
	}

	public class ParticleSystem : Component
	{
		bool playing;
		int playFrame;
		// effects are missing art: a burst ends with the frame it started in
		public bool isPlaying => playing && Engine.frameCount == playFrame;
		public void Play() { playing = true; playFrame = Engine.frameCount; }
		public void Stop() => playing = false;
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public void ClearParticles() { }
	}

	public class ParticleAnimator : Component { }

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float time, length;
		public bool enabled;
	}

	// Clips are missing art: a clip is only a name and a length (0 unless the host gives one with AddClip).
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(string name, float length) => this[name].length = length;

		public AnimationState this[string name]
		{
			get
			{
				foreach (var s in states) if (s.name == name) return s;
				var n = new AnimationState { name = name };
				states.Add(n);
				return n;
			}
		}

		public bool isPlaying => states.Exists(s => s.enabled);

		public bool Play(string animation)
		{
			var p = this[animation];
			foreach (var s in states) if (s != p) Rewind(s);
			p.enabled = true;
			return true;
		}

		public void Stop() { foreach (var s in states) Rewind(s); }
		static void Rewind(AnimationState s) { s.enabled = false; s.time = 0; }

		internal void Advance()
		{
			if (destroyed || !isEnabled || !go.activeH) return;
			foreach (var s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime;
				if (s.time >= s.length) Rewind(s);
			}
		}
	}
}
