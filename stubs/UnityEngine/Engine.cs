// A stand-in for the Unity engine, written for this project: the engine's inner state and frame loop (message
// dispatch, activation, Instantiate's copy, destruction). The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> s_DestroyQueue = new List<(Object, float)>();
		internal static readonly List<string> Log = new List<string>();
		internal static readonly List<Exception> Errors = new List<Exception>();
		internal static bool Loading;
		internal static int FrameCount;

		#region Messages

		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>A method of a script (any visibility, own or inherited) by name and parameter count.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (s_Methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name == name && m.GetParameters().Length == parameters && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[(type, name, parameters)] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exception(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>Calls the message on the script if it implements it; an exception is logged, as the engine does.</summary>
		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
			if (m != null) Invoke(mb, m, args.Length == 0 ? null : args);
		}

		static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awakened) Send(mb, message, arg);
			}
		}

		internal static void Exception(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Error(string message)
		{
			Log.Add(message);
			Console.Error.WriteLine(message);
		}

		#endregion

		#region Activation

		/// <summary>Sends Awake/OnEnable or OnDisable down the hierarchy if the object's live state changed.</summary>
		internal static void LiveChanged(GameObject go, bool was)
		{
			if (Loading) return;
			bool now = go.IsLive;
			if (was == now) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.IsLive) return;
				if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.Activate();
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (go.IsLive && child.m_GameObject.IsLive) Activate(child.m_GameObject);
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.Deactivate();
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
			}
		}

		#endregion

		#region Instantiate

		static readonly object Skip = new object();

		/// <summary>
		/// Copies an object with its hierarchy. References inside the copy to objects of the copied hierarchy point to
		/// the copies; other references are kept. Script fields are copied as the engine serializes them.
		/// </summary>
		internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? place)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original is GameObject g ? g : (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				// A Material gets its own copies of its property tables. Any other asset is copied
				// memberwise, so the copy shares the lists and objects the original refers to.
				// Unity's Instantiate copies such an object through serialization instead.
				Object copy = original is Material mat ? new Material(mat) : (Object)MemberwiseCopy(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			GameObject root = CopyTree(srcRoot, null, map, pairs);
			foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map);
			root.name = srcRoot.name + "(Clone)";
			Transform src = srcRoot.transform, dst = root.transform;
			dst.localPosition = place?.position ?? src.position;
			dst.localRotation = place?.rotation ?? src.rotation;
			dst.localScale = src.localScale;
			root.m_Asset = false;
			LiveChanged(root, false);
			return (Object)map[original];
		}

		static object MemberwiseCopy(object o) =>
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			// The copy stays out of the scene until it is complete.
			go.m_Asset = parent == null;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			Transform st = src.transform;
			if (st is RectTransform) go.AddComponent<RectTransform>();
			Transform dt = go.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			map[st] = dt;
			if (parent != null)
			{
				dt.m_Parent = parent;
				parent.m_Children.Add(dt);
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in st.m_Children) CopyTree(child.m_GameObject, dt, map, pairs);
			return go;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && (f.IsInitOnly || !(f.IsPublic || IsSerializeField(f)))) continue;
					object value = DeepCopy(f.GetValue(from), map, engine);
					if (value != Skip) f.SetValue(to, value);
				}
			}
		}

		static bool IsSerializeField(FieldInfo f)
		{
			foreach (object a in f.GetCustomAttributes(false))
			{
				if (a.GetType().Name == "SerializeField") return true;
			}
			return false;
		}

		static object DeepCopy(object v, Dictionary<object, object> map, bool engine)
		{
			switch (v)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out object copy) ? copy : o;
				case string _:
					return v;
				case Delegate _:
					return engine ? v : Skip;
				case Array a:
				{
					var result = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
					{
						object e = DeepCopy(a.GetValue(i), map, engine);
						if (e != Skip) result.SetValue(e, i);
					}
					return result;
				}
			}
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || type.IsValueType && IsEngineType(type)) return v;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
				{
					object c = DeepCopy(e, map, engine);
					list.Add(c == Skip ? null : c);
				}
				return list;
			}
			if (IsEngineType(type) || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object c = type.IsValueType ? RuntimeHelpers.GetObjectValue(v) : MemberwiseCopy(v);
				CopyFields(v, c, type, map);
				return c;
			}
			if (type.IsValueType) return v;
			return engine ? v : Skip;
		}

		#endregion

		#region Destroy

		internal static void DestroyLater(Object obj, float delay) => s_DestroyQueue.Add((obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			switch (obj)
			{
				case GameObject go:
					Transform t = go.transform;
					bool live = go.IsLive;
					DestroyTree(go, live);
					t.m_Parent?.m_Children.Remove(t);
					break;
				case Transform _:
					Error("Destroying the Transform component is not permitted; destroy the GameObject instead.");
					break;
				case Component c:
					if (c is MonoBehaviour mb) End(mb, c.gameObject.IsLive);
					c.m_GameObject.m_Components.Remove(c);
					c.m_Destroyed = true;
					break;
				default:
					obj.m_Destroyed = true;
					break;
			}
		}

		static void DestroyTree(GameObject go, bool live)
		{
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				DestroyTree(child.m_GameObject, live && child.m_GameObject.m_ActiveSelf);
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed) End(mb, live);
			}
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			Objects.Remove(go);
		}

		static void End(MonoBehaviour mb, bool live)
		{
			if (live) mb.Deactivate();
			else mb.StopAllCoroutines();
			if (mb.m_Awakened) Send(mb, "OnDestroy");
		}

		#endregion

		#region Frame loop

		/// <summary>One frame: Start, FixedUpdate, physics (triggers), Update, coroutines, then due destructions.</summary>
		internal static void Frame(float deltaTime)
		{
			FrameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in LiveScripts())
			{
				if (!mb.m_Started && Runs(mb))
				{
					mb.m_Started = true;
					Send(mb, "Start");
				}
			}
			// FixedUpdate is sent once per frame here, in step with Update. Unity calls
			// FixedUpdate on its own fixed timestep instead, so a frame can bring no call or
			// several.
			foreach (MonoBehaviour mb in LiveScripts())
			{
				if (mb.m_Started && Runs(mb)) Send(mb, "FixedUpdate");
			}
			Physics.Step(SendToObject);
			foreach (MonoBehaviour mb in LiveScripts())
			{
				if (mb.m_Started && Runs(mb)) Send(mb, "Update");
			}
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.Ready) co.Step();
			}
			Coroutines.RemoveAll(co => co.m_Done);
			for (int i = 0; i < s_DestroyQueue.Count; i++)
			{
				(Object obj, float due) = s_DestroyQueue[i];
				if (due > Time.time) continue;
				s_DestroyQueue.RemoveAt(i--);
				if (obj) DestroyNow(obj);
			}
		}

		static bool Runs(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Awakened && mb.enabled && mb.gameObject.IsLive;

		static List<MonoBehaviour> LiveScripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects)
			{
				if (!go.IsLive) continue;
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour mb) list.Add(mb);
				}
			}
			return list;
		}

		/// <summary>Forgets the scene, the coroutines, the pending destructions and the time.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			Objects.Clear();
			Coroutines.Clear();
			s_DestroyQueue.Clear();
			Log.Clear();
			Errors.Clear();
			Loading = false;
			FrameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Physics.Reset();
		}

		#endregion
	}
}
