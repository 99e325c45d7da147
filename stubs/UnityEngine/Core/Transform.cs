// Stand-in for Unity's UnityEngine.Transform (the engine can't be had here). The hierarchy is real; world position and
// rotation are the parent's plus the local ones (translation only: parent rotation and scale are not applied).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Vector3 m_LocalEulerAngles;
		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		#region Hierarchy

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		// A child that the unwritten prefab would have had is made on first use.
		public Transform GetChild(int index)
		{
			// Unity throws for an index past the last child; this loop instead adds children named
			// "Child 0", "Child 1" and so on until the index exists.
			while (m_Children.Count <= index)
			{
				GameObject child = new GameObject("Child " + m_Children.Count);
				child.transform.SetParent(this, false);
			}
			return m_Children[index];
		}

		// Finds a child by name or path ("a/b"); a missing one is made on first use.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
				{
					if (child.m_GameObject.m_Name == part)
					{
						next = child;
						break;
					}
				}
				// Unity's Find gives null for a missing name; here each missing part of the path
				// becomes a new child.
				if (next == null)
				{
					GameObject made = new GameObject(part);
					made.transform.SetParent(t, false);
					next = made.transform;
				}
				t = next;
			}
			return t;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
				return;
			Vector3 worldPosition = position;
			Vector3 worldEuler = eulerAngles;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				eulerAngles = worldEuler;
			}
			PlayerLoop.UpdateActiveStateTree(m_GameObject);
		}

		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null)
				return;
			List<Transform> siblings = m_Parent.m_Children;
			siblings.Remove(this);
			if (index < 0)
				index = 0;
			if (index > siblings.Count)
				index = siblings.Count;
			siblings.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}


		#endregion

		#region Position, rotation, scale

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalEulerAngles; }
			set { m_LocalEulerAngles = value; }
		}

		public Vector3 eulerAngles
		{
			get { return m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles; }
			set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(m_LocalEulerAngles); }
			set { m_LocalEulerAngles = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Translate(float x, float y, float z)
		{
			position = position + new Vector3(x, y, z);
		}

		#endregion

		internal virtual void CopyValuesFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalEulerAngles = other.m_LocalEulerAngles;
			m_LocalScale = other.m_LocalScale;
		}
	}
}
