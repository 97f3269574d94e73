// Stand-in for the Unity engine: camera, animation, audio, particles, meshes and the immediate GUI.
// Nothing is drawn or heard; each keeps the state that the scripts read back.
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 30;
		public static Camera main { get { return Engine.Live().OfType<Camera>().FirstOrDefault(); } }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float high = 2 * orthographicSize;
			return transform.position + new Vector3((position.x - 0.5f) * high * Screen.width / Screen.height, (position.y - 0.5f) * high, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}

	public enum PlayMode { StopSameLayer, StopAll }

	/// <summary>Every clip lasts length seconds of scaled time; queued clips follow in turn.</summary>
	public class Animation : Behaviour
	{
		public float length = 1;
		string current;
		float end;
		readonly Queue<string> queued = new Queue<string>();

		/// <summary>The clip playing now, or null.</summary>
		public string playing { get { return isPlaying ? current : null; } }

		public bool isPlaying
		{
			get
			{
				while (current != null && Time.time >= end)
				{
					current = queued.Count > 0 ? queued.Dequeue() : null;
					end += length;
				}
				return current != null;
			}
		}

		public void Play() { Play("default", PlayMode.StopSameLayer); }
		public void Play(string animation, PlayMode mode)
		{
			queued.Clear();
			current = animation;
			end = Time.time + length;
		}
		public void PlayQueued(string animation)
		{
			if (isPlaying) queued.Enqueue(animation);
			else Play(animation, PlayMode.StopAll);
		}
		public void Stop() { queued.Clear(); current = null; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		float end = -1;
		public bool isPlaying { get { return Time.time < end; } }
		public void Play() { end = loop ? float.MaxValue : Time.time + (clip is null ? 0 : clip.length / pitch); }
	}

	public class ParticleEmitter : Component
	{
		public float minEmission, maxEmission;
		public bool emit;
		public int emitted;
		public void Emit() { emitted++; }
		public void Emit(int count) { emitted += count; }
	}

	public class SkinnedMeshRenderer : Component { }

	public enum FontStyle { Normal, Bold }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); public FontStyle fontStyle; }
	public class GUISkin { public GUIStyle label = new GUIStyle(); }
	public static class GUI { public static GUISkin skin = new GUISkin(); }

	public static class GUILayout
	{
		/// <summary>The labels of the last OnGUI pass, in order.</summary>
		public static readonly List<string> lines = new List<string>();
		public static void Label(string text) { lines.Add(text); }
	}
}
