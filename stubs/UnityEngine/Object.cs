// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour, with the scene that holds them. Destroy acts at once; a destroyed object compares
// equal to null, as in the engine. Instantiate copies public and [SerializeField] fields of each
// component; references into the copied hierarchy are not remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool _destroyed;

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				obj.OnDestroyed();
			}
		}

		internal virtual void OnDestroyed()
		{
			_destroyed = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			var gameObject = original as GameObject;
			// Passing a component throws here, unlike Unity, which clones the component's
			// GameObject and returns the copy's component.
			if (gameObject == null)
			{
				throw new NotSupportedException("The stand-in instantiates GameObjects only.");
			}
			var copy = GameObject.Clone(gameObject, null);
			copy.name = original.name + "(Clone)";
			return copy as T;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			// Inactive objects are searched too, unlike Unity's FindObjectOfType, which skips
			// them.
			foreach (var gameObject in GameObject._scene.ToArray())
			{
				var found = gameObject.GetComponent<T>();
				if (found)
				{
					return found;
				}
			}
			return null;
		}

		public static bool operator ==(Object a, Object b)
		{
			var aNull = (object)a == null || a._destroyed;
			var bNull = (object)b == null || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object obj) { return obj != null; }
		/// <summary>
		/// A destroyed object is not Equals(null) here, unlike Unity, where Equals gives the same
		/// answer as ==.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> _scene = new List<GameObject>();
		internal readonly List<Component> _components = new List<Component>();

		public int layer;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			Attach(transform);
			_scene.Add(this);
		}

		public void SetActive(bool value)
		{
			// Only the flag changes here; Unity also sends OnEnable or OnDisable.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			var component = Activator.CreateInstance<T>();
			Attach(component);
			(component as MonoBehaviour)?.Send("Awake");
			return component;
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			component.name = name;
			_components.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach (var component in _components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (var component in _components)
			{
				if (component is T)
				{
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too, unlike Unity's default, which skips them.
			var found = GetComponent<T>();
			for (var i = 0; found == null && i < transform._children.Count; i++)
			{
				found = transform._children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		internal override void OnDestroyed()
		{
			foreach (var child in transform._children.ToArray())
			{
				child.gameObject.OnDestroyed();
			}
			foreach (var component in _components.ToArray())
			{
				component.OnDestroyed();
			}
			transform.parent = null;
			_scene.Remove(this);
			base.OnDestroyed();
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var copy = new GameObject(original.name) { layer = original.layer, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			var behaviours = new List<MonoBehaviour>();
			foreach (var component in original._components)
			{
				if (component is Transform)
				{
					continue;
				}
				var clone = (Component)Activator.CreateInstance(component.GetType());
				for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Public fields marked NonSerialized are copied too, unlike Unity, which
						// copies serialized fields only.
						if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
						{
							field.SetValue(clone, field.GetValue(component));
						}
					}
				}
				copy.Attach(clone);
				if (clone is MonoBehaviour)
				{
					behaviours.Add((MonoBehaviour)clone);
				}
			}
			foreach (var child in original.transform._children)
			{
				Clone(child.gameObject, copy.transform);
			}
			foreach (var behaviour in behaviours)
			{
				behaviour.Send("Awake");
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		internal override void OnDestroyed()
		{
			gameObject._components.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Keeps the world position and rotation, as the engine's setter does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				var worldPosition = position;
				var worldRotation = rotation;
				if (_parent != null)
				{
					_parent._children.Remove(this);
				}
				_parent = value;
				if (value != null)
				{
					value._children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			// Parent scale is ignored here, unlike Unity, where it scales the child's offset.
			get { return _parent ? _parent.position + _parent.rotation * localPosition : localPosition; }
			set { localPosition = _parent ? Quaternion.Inverse(_parent.rotation) * (value - _parent.position) : value; }
		}

		public Quaternion rotation
		{
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool _started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Resume(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Host._invokes.Add(new Host.Scheduled { Behaviour = this, Method = methodName, Time = Time.time + time });
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal override void OnDestroyed()
		{
			Send("OnDestroy");
			base.OnDestroyed();
		}

		/// <summary>Calls a message method (Awake, Update, ...) declared on the behaviour's class or its bases.</summary>
		internal void Send(string method)
		{
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				// A Start declared as IEnumerator makes CreateDelegate throw here, unlike Unity,
				// which runs it as a coroutine.
				var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null)
				{
					((Action)Delegate.CreateDelegate(typeof(Action), this, found))();
					return;
				}
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}
}
