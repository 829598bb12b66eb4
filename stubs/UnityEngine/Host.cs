// The host's part of the engine stand-in: what the Unity player does around the scripts. It runs
// frames (Start, Update, coroutines, Invoke), the gizmo pass and the quit, and empties the scene.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal class Scheduled
		{
			public MonoBehaviour Behaviour;
			public IEnumerator Routine;
			public string Method;
			public float Time;
		}

		internal static readonly List<Scheduled> _coroutines = new List<Scheduled>();
		internal static readonly List<Scheduled> _invokes = new List<Scheduled>();

		/// <summary>Advances the clock, then runs Start where it is due, Update, due coroutines and due Invokes.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var behaviour in Behaviours())
			{
				if (!behaviour._started && behaviour)
				{
					behaviour._started = true;
					behaviour.Send("Start");
				}
			}
			foreach (var behaviour in Behaviours())
			{
				if (behaviour)
				{
					behaviour.Send("Update");
				}
			}
			foreach (var due in TakeDue(_coroutines))
			{
				Resume(due.Behaviour, due.Routine);
			}
			foreach (var due in TakeDue(_invokes))
			{
				due.Behaviour.Send(due.Method);
			}
		}

		public static void Quit()
		{
			foreach (var behaviour in Behaviours())
			{
				behaviour.Send("OnApplicationQuit");
			}
		}

		/// <summary>Runs OnDrawGizmos; Gizmos.drawn then holds this pass only.</summary>
		public static void DrawGizmos()
		{
			Gizmos.drawn.Clear();
			foreach (var behaviour in Behaviours())
			{
				behaviour.Send("OnDrawGizmos");
			}
		}

		/// <summary>Destroys every object, drops what is scheduled and sets the clock to zero.</summary>
		public static void Clear()
		{
			foreach (var gameObject in GameObject._scene.ToArray())
			{
				Object.Destroy(gameObject);
			}
			_coroutines.Clear();
			_invokes.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
		}

		internal static void Resume(MonoBehaviour behaviour, IEnumerator routine)
		{
			if (behaviour && routine.MoveNext())
			{
				var wait = routine.Current as WaitForSeconds;
				_coroutines.Add(new Scheduled { Behaviour = behaviour, Routine = routine, Time = Time.time + (wait != null ? wait._seconds : 0) });
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			var found = new List<MonoBehaviour>();
			foreach (var gameObject in GameObject._scene)
			{
				if (gameObject.activeSelf)
				{
					found.AddRange(gameObject.GetComponents<MonoBehaviour>());
				}
			}
			return found;
		}

		private static List<Scheduled> TakeDue(List<Scheduled> scheduled)
		{
			var due = scheduled.FindAll(s => s.Time <= Time.time && s.Behaviour);
			scheduled.RemoveAll(s => due.Contains(s) || !s.Behaviour);
			return due;
		}
	}
}
