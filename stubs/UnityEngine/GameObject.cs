// Stands in for UnityEngine.GameObject: components, activation, SendMessage and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal bool m_prefab;	// a Resources prefab: out of the scene, gets no messages
		Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			StandIn.s_gameObjects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here; Unity takes only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is kept here; Unity rejects setting a tag that is not defined in its tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed)
					return false;
				Transform parent = m_transform.m_parent;
				return parent is null ? !m_prefab : parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			StandIn.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			StandIn.EmptyCollections(c);
			StandIn.Added(c);
			return c;
		}

		/// <summary>
		/// Internal here, though Unity's GetComponent(Type) is public.
		/// </summary>
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !m_activeSelf)
				return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			foreach (Transform child in m_transform.m_children)
				child.gameObject.CollectInChildren(type, includeInactive, list);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			var list = new List<Component>();
			CollectInChildren(type, false, list);
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				result.SetValue(list[i], i);
			return (Component[])result;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list);
			return list.ConvertAll(c => (T)(object)c).ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!StandIn.Send(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!StandIn.Send(this, methodName, parameter, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}
}
