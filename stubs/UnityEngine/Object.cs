// Stands in for UnityEngine.Object: names, the "destroyed equals null" checks, Destroy, Instantiate and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object CloneAsset() { return (Object)MemberwiseClone(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) StandIn.s_destroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { StandIn.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any GameObject is marked here, child or root; Unity keeps only root objects across
			// loads and warns for others.
			if (go != null)
				go.m_dontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)StandIn.Clone(original, null, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)StandIn.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// live objects of active GameObjects in the scene; the array has the asked element type, as Unity's
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in StandIn.s_gameObjects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c))
						list.Add(c);
			}
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				result.SetValue(list[i], i);
			return (Object[])result;
		}
	}
}
