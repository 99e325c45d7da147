// Stand-in for Unity's UnityEngine.Object (the engine can't be had here): names, "null after Destroy", Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceID = 1;

		internal string m_Name = string.Empty;
		internal bool m_Destroyed;
		private int m_InstanceID;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		// False once the object is destroyed (what Unity's "== null" tests).
		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || !x.IsAlive;
			bool yNull = ReferenceEquals(y, null) || !y.IsAlive;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && exists.IsAlive;
		}

		#region Instantiate

		// A copy of a GameObject tree (or of the tree of a component's GameObject) with its components
		// and their field values; references to objects inside the copied tree point at the copies.
		public static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if ((object)component != null)
				go = component.gameObject;
			if ((object)go != null)
			{
				Dictionary<Object, Object> map = Cloner.CloneTree(go);
				return map[original];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.m_Destroyed = false;
			copy.m_InstanceID = s_NextInstanceID++;
			copy.m_Name = original.m_Name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		#endregion

		#region Destroy

		// As in Unity the object goes at the end of the frame (or after t seconds of game time).
		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null))
				return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if ((object)component != null)
				go = component.gameObject;
			if ((object)go == null)
				return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		#endregion

		#region Find

		public static Object FindObjectOfType(Type type)
		{
			return PlayerLoop.FindComponent(type, null, false);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Component c in PlayerLoop.AllComponents(false))
			{
				T t = c as T;
				if (t != null)
					found.Add(t);
			}
			return found.ToArray();
		}

		#endregion
	}
}
