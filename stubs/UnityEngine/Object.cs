// A stand-in for the Unity engine, written for this project: the object model (Object, GameObject, Component,
// Behaviour, MonoBehaviour), its life cycle and coroutines. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Base of every engine object. A destroyed object compares equal to null and is false as a bool.</summary>
	public class Object
	{
		[NonSerialized] string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject.name : m_Name;
			set
			{
				if (this is Component c) c.gameObject.name = value;
				else m_Name = value;
			}
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override string ToString() => $"{name} ({GetType().FullName})";

		public static Object Instantiate(Object original) => Engine.Clone(original, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Clone(original, (position, rotation));

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj) => Destroy(obj, 0);

		/// <summary>Destroys the object t seconds from now (at the end of that frame).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) Engine.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) Engine.DestroyNow(obj);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		// An asset (a prefab) is outside the scene: never updated, found or hit, only copied by Instantiate.
		[NonSerialized] internal bool m_Asset;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Components.Add(new Transform { m_GameObject = this });
			Engine.Objects.Add(this);
		}

		public Transform transform => (Transform)m_Components[0];

		/// <summary>The object itself.</summary>
		public GameObject gameObject => this;

		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
				}
				return true;
			}
		}

		internal bool InScene
		{
			get
			{
				if (m_Destroyed) return false;
				Transform t = transform;
				while (t.m_Parent != null) t = t.m_Parent;
				return !t.m_GameObject.m_Asset;
			}
		}

		/// <summary>Active and in the scene: the state in which its behaviours get messages.</summary>
		internal bool IsLive => InScene && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = IsLive;
			m_ActiveSelf = value;
			Engine.LiveChanged(this, was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T t) return t;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (c is Transform t)
			{
				// A RectTransform takes the place of the plain Transform.
				Transform old = transform;
				t.TakeOver(old);
				m_Components[0] = t;
				old.m_Destroyed = true;
				return t;
			}
			m_Components.Add(c);
			if (IsLive && !Engine.Loading && c is MonoBehaviour mb) mb.Activate();
			return c;
		}

		Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			var list = new List<T>();
			Collect(list, false, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		/// <summary>This object's components first, then its children's, depth first.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(list, includeInactive, false);
			return list.ToArray();
		}

		bool Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
		{
			foreach (Component c in m_Components)
			{
				if (c is T t)
				{
					list.Add(t);
					if (firstOnly) return true;
				}
			}
			foreach (Transform child in transform.m_Children)
			{
				GameObject go = child.m_GameObject;
				if ((includeInactive || go.m_ActiveSelf) && go.Collect(list, includeInactive, firstOnly) && firstOnly) return true;
			}
			return false;
		}

		/// <summary>The first active object in the scene with this name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
			{
				if (go.name == name && go.IsLive) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;

		public Transform transform => m_GameObject.transform;

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) mb.EnabledChanged();
			}
		}
	}

	/// <summary>Base of the game's scripts: gets Awake/OnEnable/Start/Update/... through the frame loop.</summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awakened;
		[NonSerialized] internal bool m_EnableCalled;
		[NonSerialized] internal bool m_Started;

		public MonoBehaviour() { }

		public static void print(object message) => Debug.Log(message);

		/// <summary>Runs the routine up to its first yield now; the rest runs in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1)
				?? Engine.FindMethod(GetType(), methodName, 1);
			if (m == null)
			{
				Engine.Error($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}");
				return null;
			}
			var routine = (IEnumerator)Engine.Invoke(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
			return Run(routine, methodName);
		}

		Coroutine Run(IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!gameObject.IsLive)
			{
				Engine.Error($"Coroutine couldn't be started because the game object '{this.name}' is inactive!");
				return null;
			}
			var co = new Coroutine(this, name, routine);
			Engine.Coroutines.Add(co);
			co.Step();
			return co;
		}

		/// <summary>Stops every coroutine of this script that was started by this method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.Coroutines)
			{
				if (co.m_Owner == this && co.m_Name == methodName) co.m_Done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.Coroutines)
			{
				if (co.m_Owner == this) co.m_Done = true;
			}
		}

		// The object became active in the scene.
		internal void Activate()
		{
			if (!m_Awakened)
			{
				m_Awakened = true;
				Engine.Send(this, "Awake");
			}
			if (enabled && !m_EnableCalled && !m_Destroyed && gameObject.IsLive)
			{
				m_EnableCalled = true;
				Engine.Send(this, "OnEnable");
			}
		}

		// The object stopped being active in the scene (or is being destroyed).
		internal void Deactivate()
		{
			StopAllCoroutines();
			if (m_EnableCalled)
			{
				m_EnableCalled = false;
				Engine.Send(this, "OnDisable");
			}
		}

		internal void EnabledChanged()
		{
			if (!m_Awakened || Engine.Loading || !gameObject.IsLive) return;
			if (enabled && !m_EnableCalled)
			{
				m_EnableCalled = true;
				Engine.Send(this, "OnEnable");
			}
			else if (!enabled && m_EnableCalled)
			{
				m_EnableCalled = false;
				Engine.Send(this, "OnDisable");
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>A running routine: resumed once a frame, or when its WaitForSeconds or awaited coroutine is over.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_Name;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		float m_ResumeAt;
		Coroutine m_Awaited;
		int m_LastFrame;

		internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			m_Owner = owner;
			m_Name = name;
			m_Stack.Push(routine);
		}

		internal bool Ready => !m_Done && Engine.FrameCount > m_LastFrame && Time.time >= m_ResumeAt
			&& (m_Awaited == null || m_Awaited.m_Done);

		internal void Step()
		{
			m_LastFrame = Engine.FrameCount;
			m_Awaited = null;
			m_ResumeAt = 0;
			while (!m_Done)
			{
				if (m_Owner.m_Destroyed || !m_Owner.gameObject.IsLive)
				{
					m_Done = true;
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					m_Done = true;
					Engine.Exception(e);
					return;
				}
				if (m_Done) return;
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) m_Done = true;
					continue;
				}
				switch (top.Current)
				{
					case IEnumerator nested:
						m_Stack.Push(nested);
						continue;
					case WaitForSeconds wait:
						m_ResumeAt = Time.time + wait.m_Seconds;
						return;
					case Coroutine other:
						m_Awaited = other;
						return;
					default:
						return;
				}
			}
		}
	}
}
