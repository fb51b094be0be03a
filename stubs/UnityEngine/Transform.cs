// Stands in for UnityEngine.Transform: parent and children, paths, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		/// <summary>
		/// Read-only in this stub, unlike Unity, where setting localEulerAngles sets the local
		/// rotation.
		/// </summary>
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return m_parent is null ? localPosition : m_parent.ToWorld(localPosition); }
			set { localPosition = m_parent is null ? value : m_parent.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent is null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		/// <summary>
		/// Scales are multiplied component by component up the parents, so any rotation between
		/// levels is ignored here, unlike Unity's lossyScale, which takes rotated parents into
		/// account.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(float x, float y, float z) { return ToWorld(new Vector3(x, y, z)); }

		Vector3 ToWorld(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_parent is null ? p : m_parent.ToWorld(p);
		}

		Vector3 ToLocal(Vector3 p)
		{
			if (m_parent is not null)
				p = m_parent.ToLocal(p);
			return Vector3.Scale(Inverse(localScale), Quaternion.Inverse(localRotation) * (p - localPosition));
		}

		static Vector3 Inverse(Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
		}

		// keeps the world position, rotation and scale, as Unity's SetParent(parent) does
		public void SetParent(Transform parent)
		{
			if (ReferenceEquals(parent, m_parent))
				return;
			for (Transform t = parent; t is not null; t = t.m_parent)
				if (ReferenceEquals(t, this))
					return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			m_parent?.m_children.Remove(this);
			m_parent = parent;
			parent?.m_children.Add(this);
			position = pos;
			rotation = rot;
			localScale = parent is null ? scale : Vector3.Scale(scale, Inverse(parent.lossyScale));
			StandIn.ActiveChanged(gameObject, was);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				t = t.m_children.Find(c => c.gameObject.name == part);
				if (t is null)
					return null;
			}
			return t;
		}
	}
}
