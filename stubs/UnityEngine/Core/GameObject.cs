// Stand-in for Unity's UnityEngine.GameObject (the engine can't be had here). Every GameObject's transform is a RectTransform (a UI game).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		internal bool m_DestroyScheduled;
		private readonly RectTransform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			PlayerLoop.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag the project does not
		/// define.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		// Unity's old name: reads activeInHierarchy, writes SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			PlayerLoop.UpdateActiveStateTree(this);
		}

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return PlayerLoop.AddComponent(this, componentType);
		}

		// Finds the component; a missing one of a concrete type is added (the unwritten prefab had it).
		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			Component found = FindComponent(type);
			if (found == null && PlayerLoop.CanAdd(type))
				found = AddComponent(type);
			return found;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		// Searches this object and its children; if none has it, it is added to this object.
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component found = FindInChildren(typeof(T), includeInactive);
			if (found == null && PlayerLoop.CanAdd(typeof(T)))
				found = AddComponent(typeof(T));
			return (T)(object)found;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				Component c = t.m_GameObject.FindComponent(typeof(T));
				if (c != null)
					return (T)(object)c;
			}
			// Unity returns null when no ancestor has the component; here a missing one of a type
			// PlayerLoop.CanAdd accepts is added to this object.
			Component added = PlayerLoop.CanAdd(typeof(T)) ? AddComponent(typeof(T)) : null;
			return (T)(object)added;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		private Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = FindComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in m_Transform.m_Children)
			{
				c = child.m_GameObject.FindInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		private void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed)
					list.Add((T)(object)c);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(list, includeInactive);
		}

		#endregion

		// The active GameObject of that name; the scene that would hold it is not written, so a missing one is made (at the root).
		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.LiveGameObjects())
				if (go.m_Name == name && go.activeInHierarchy)
					return go;
			return new GameObject(name);
		}
	}
}
