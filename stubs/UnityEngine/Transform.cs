// A stand-in for the Unity engine, written for this project: Transform, the position, rotation and scale of an
// object relative to its parent, and the hierarchy of objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the local position, rotation and scale with the parent and child links, and works out
	/// world values by walking up the parent chain, as Unity's Transform does.
	/// </summary>
	public class Transform : Component
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();
		[NonSerialized] Vector3 m_LocalPosition;
		[NonSerialized] Quaternion m_LocalRotation = Quaternion.identity;
		[NonSerialized] Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		internal void TakeOver(Transform old)
		{
			m_Parent = old.m_Parent;
			m_Children = old.m_Children;
			m_LocalPosition = old.m_LocalPosition;
			m_LocalRotation = old.m_LocalRotation;
			m_LocalScale = old.m_LocalScale;
			foreach (Transform c in m_Children) c.m_Parent = this;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
		}

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}

		/// <summary>
		/// Internal in this stub, unlike Unity, where lossyScale is public; here it is simply the
		/// component-by-component product of the local scales up the chain.
		/// </summary>
		internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>The parent; setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get => m_Parent;
			set => SetParent(value);
		}

		public void SetParent(Transform newParent)
		{
			if (newParent == m_Parent) return;
			// Parenting under itself or its own child is refused; nothing changes.
			for (Transform t = newParent; t != null; t = t.m_Parent)
			{
				if (t == this) return;
			}
			bool was = gameObject.IsLive;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			m_Parent?.m_Children.Remove(this);
			m_Parent = newParent;
			newParent?.m_Children.Add(this);
			position = pos;
			rotation = rot;
			if (newParent != null)
			{
				Vector3 ps = newParent.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			else m_LocalScale = scale;
			Engine.LiveChanged(gameObject, was);
		}

		static float Div(float a, float b) => b == 0 ? a : a / b;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		/// <summary>
		/// TransformDirection and InverseTransformVector are internal here, while Unity makes both
		/// public.
		/// </summary>
		internal Vector3 TransformDirection(Vector3 d) => rotation * d;

		internal Vector3 InverseTransformVector(Vector3 v)
		{
			Vector3 inParent = m_Parent == null ? v : m_Parent.InverseTransformVector(v);
			Vector3 r = Quaternion.Inverse(m_LocalRotation) * inParent;
			return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) => position += TransformDirection(translation);

		/// <summary>Turns by angle degrees around an axis given in the object's own space.</summary>
		public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);

		/// <summary>Turns the object around a world point and axis by angle degrees.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }
	}
}
