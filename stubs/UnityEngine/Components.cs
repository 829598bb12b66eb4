// Stand-in for the Unity engine's animation, rendering, audio and terrain components, and Gizmos. They
// draw and play nothing: each keeps what it was given, so a run can read it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Component
	{
		private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { _parameters[name] = value; }
		/// <summary>
		/// A trigger stays true here until SetBool clears it, unlike Unity, where a transition that
		/// uses the trigger resets it.
		/// </summary>
		public void SetTrigger(string name) { _parameters[name] = true; }

		public bool GetBool(string name)
		{
			bool value;
			return _parameters.TryGetValue(name, out value) && value;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>Evaluates linearly between keys, holding the end values outside them.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// Unity instead interpolates with each key's tangents, so values between keys can differ
		/// from this straight-line result.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
			{
				return 0;
			}
			for (var i = 0; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					return i == 0 ? keys[0].value : Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a shader here, unlike Unity, which returns null for a name it can't
			// find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> _floats;

		public Material(Shader shader)
		{
			name = shader.name;
			_floats = new Dictionary<string, float>();
		}

		public Material(Material source)
		{
			name = source.name;
			_floats = new Dictionary<string, float>(source._floats);
		}

		public void SetFloat(string name, float value) { _floats[name] = value; }

		public float GetFloat(string name)
		{
			float value;
			_floats.TryGetValue(name, out value);
			return value;
		}
	}

	public class Projector : Component
	{
		public Material material;
	}

	public class TerrainData : Object
	{
	}

	public class Terrain : Component
	{
		public TerrainData terrainData;
	}

	public class Camera : Component
	{
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Component
	{
		/// <summary>The stand-in's record of the last clip played with PlayOneShot.</summary>
		public AudioClip lastOneShot;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			lastOneShot = clip;
		}
	}

	public static class Gizmos
	{
		/// <summary>The stand-in's record of the current gizmo pass, one line a shape.</summary>
		public static readonly List<string> drawn = new List<string>();

		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add(string.Format("line {0} {1} {2}", color, from, to)); }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add(string.Format("wire sphere {0} {1} {2}", color, center, radius)); }
		public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add(string.Format("cube {0} {1} {2}", color, center, size)); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent<T0, T1>
	{
		private readonly List<UnityAction<T0, T1>> _listeners = new List<UnityAction<T0, T1>>();

		public void AddListener(UnityAction<T0, T1> call) { _listeners.Add(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (var listener in _listeners.ToArray())
			{
				listener(arg0, arg1);
			}
		}
	}
}
