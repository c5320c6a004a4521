// Stand-in for the Unity engine (UnityEngine.dll): Object, GameObject, components, MonoBehaviour and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	// Base of every engine object; a destroyed object compares equal to null, as in Unity.
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public Object()
		{
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		/// <summary>
		/// Unity postpones destruction until after the current Update loop, but this stub marks the
		/// object destroyed at once, so it compares equal to null straight after the call.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			obj.OnDestroyObject();
		}

		internal virtual void OnDestroyObject()
		{
			destroyed = true;
		}

		private static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsNull(this);
			}
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	// Something attached to a GameObject.
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return (object)owner == null ? null : owner.transform; }
		}

		public override string name
		{
			get { return (object)owner == null ? base.name : owner.name; }
			set
			{
				if ((object)owner == null)
				{
					base.name = value;
				}
				else
				{
					owner.name = value;
				}
			}
		}

		public T GetComponent<T>()
		{
			return (object)owner == null ? default(T) : owner.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return (object)owner == null ? new T[0] : owner.GetComponents<T>();
		}

		internal override void OnDestroyObject()
		{
			if (this is Transform && (object)owner != null && !owner.destroyed)
			{
				Debug.LogError("Destroying the Transform of a GameObject is not allowed.");
				return;
			}
			base.OnDestroyObject();
			if ((object)owner != null)
			{
				owner.components.Remove(this);
			}
			EngineLoop.ForgetBehaviour(this as MonoBehaviour);
		}
	}

	// A component that can be switched on and off.
	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled here only stores the flag, while Unity also sends OnEnable or OnDisable
		/// to the script.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	// Base class of the game's scripts; the frame loop sends it Awake, Start, FixedUpdate, Update and OnGUI.
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public MonoBehaviour()
		{
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.CancelInvokes(this, methodName);
		}

		public void CancelInvoke()
		{
			EngineLoop.CancelInvokes(this, null);
		}
	}

	// An object in the scene: a name, a tag, a Transform and a list of components.
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private readonly Transform ownTransform;
		private bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			EngineLoop.Register(this);
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public string tag { get; set; } = "Untagged";

		public bool activeSelf
		{
			get { return active; }
		}

		/// <summary>
		/// Only the flag changes here, while Unity also sends OnDisable or OnEnable to the object's
		/// enabled scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
		}

		public static GameObject Find(string name)
		{
			return EngineLoop.FindObject(name);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.owner = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
			{
				EngineLoop.CallMessage(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
				{
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			if (!active)
			{
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if ((object)behaviour != null && !behaviour.destroyed)
				{
					received |= EngineLoop.CallMessage(behaviour, methodName);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal override void OnDestroyObject()
		{
			base.OnDestroyObject();
			foreach (Component c in components.ToArray())
			{
				c.OnDestroyObject();
			}
			components.Clear();
			EngineLoop.Unregister(this);
		}
	}

	// Position, rotation and scale of a GameObject (no hierarchy).
	public class Transform : Component
	{
		internal Transform()
		{
		}

		public Vector3 position { get; set; }

		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class UnityException : Exception
	{
		public UnityException() : base("A Unity Runtime error occurred!")
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A running coroutine; the stack holds nested IEnumerators, the top one runs.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal double resumeAt;
		internal int lastStepFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			if (routine != null)
			{
				stack.Push(routine);
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is always true and progress always 1 in this stub, while Unity reports the
		/// operation's real state as it runs.
		/// </summary>
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}
