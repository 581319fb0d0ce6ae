// Stand-in for the Unity engine's rendering, audio and loading types: camera, materials, textures, audio, colliders, WWW.
using System;
using System.IO;

namespace UnityEngine {
	public class Camera : Behaviour {
		static readonly Camera main = new Camera();
		public static Camera mainCamera { get { return main; } }
		/// <summary>A fixed orthographic camera: 10.24 by 7.68 world units centred on the origin fill a 1024x768 screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(512f + p.x * 100f, 384f + p.y * 100f, p.z); }
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object {}

	public class Material : Object {
		public Material(Shader shader) { name = shader.name; }
		public Texture mainTexture;
		public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
	}

	public enum TextureFormat { RGB24, ARGB32 }

	public class Texture2D : Texture {
		public int width, height;
		public byte[] bytes;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer {}

	public class Collider : Component {
		public bool enabled = true;
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool ignoreListenerVolume, loop;
		float playedAt = -1;
		/// <summary>No sound: a clip "plays" for a tenth of a second, or until stopped when it loops.</summary>
		public bool isPlaying { get { return playedAt >= 0 && (loop || Time.time - playedAt < 0.1f); } }
		public void Play() { playedAt = Time.time; }
		public void Stop() { playedAt = -1; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}

	/// <summary>Loads file:// addresses (and plain paths) from disk.</summary>
	public class WWW : IDisposable {
		public readonly string url;
		public byte[] bytes;
		public string error;
		public bool isDone { get { return true; } }
		public WWW(string url) {
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}
		public void LoadImageIntoTexture(Texture2D tex) { tex.bytes = bytes; }
		public void Dispose() {}
	}
}
