// Stand-in for Unity's copying of a GameObject tree in Object.Instantiate (the engine can't be had here).
// The copy gets the same GameObjects, active flags, transforms and components; a game component's serialized fields
// (public or [SerializeField], of a type Unity serializes) are copied, [Serializable] data classes, arrays and lists
// by value; an engine component's fields are all copied. References to objects inside the copied tree point at the
// copies. Awake/OnEnable run on the copies once the whole copy exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const int MaxDepth = 10;

		internal static Dictionary<Object, Object> CloneTree(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			PlayerLoop.BeginDefer();
			try
			{
				GameObject copy = CopyStructure(original, original.name + "(Clone)", map, pairs);
				copy.transform.m_LocalPosition = original.transform.position;
				copy.transform.m_LocalEulerAngles = original.transform.eulerAngles;
				foreach (KeyValuePair<Component, Component> pair in pairs)
					CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				PlayerLoop.EndDefer();
			}
			return map;
		}

		private static GameObject CopyStructure(GameObject original, string name, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(name);
			copy.m_ActiveSelf = original.m_ActiveSelf;
			copy.tag = original.tag;
			copy.transform.CopyValuesFrom(original.transform);
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component component in original.m_Components)
			{
				if (component is Transform || component.m_Destroyed)
					continue;
				Component c = (Component)Activator.CreateInstance(component.GetType(), true);
				c.m_GameObject = copy;
				copy.m_Components.Add(c);
				Behaviour behaviour = c as Behaviour;
				if (behaviour != null)
					behaviour.m_Enabled = ((Behaviour)component).m_Enabled;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Filled = true;
					PlayerLoop.RegisterBehaviour(mb);
					PlayerLoop.Defer(mb);
				}
				map[component] = c;
				pairs.Add(new KeyValuePair<Component, Component>(component, c));
			}
			foreach (Transform child in original.transform.m_Children)
			{
				GameObject childCopy = CopyStructure(child.m_GameObject, child.m_GameObject.name, map, pairs);
				childCopy.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == PlayerLoop.EngineAssembly;
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine || IsSerializedField(field))
						field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
				}
			}
		}

		private static bool IsSerializedField(FieldInfo field)
		{
			return (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
				&& !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(field.FieldType, true);
		}

		private static bool IsSerializable(Type type, bool allowCollection)
		{
			// Any struct counts as serialized here, while Unity skips a struct of the game that
			// lacks [Serializable].
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
				return true;
			if (typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return allowCollection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSerializable(type.GetGenericArguments()[0], false);
			return IsDataClass(type);
		}

		// A [Serializable] class of the game (or a library), which Unity copies by value.
		private static bool IsDataClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(type)
				&& type.IsDefined(typeof(SerializableAttribute), false)
				&& (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null stays null here, while Unity's copy turns a null array, list or
			// [Serializable] class field into a new empty one.
			if (value == null)
				return null;
			if (value is Object)
			{
				Object copy;
				return map.TryGetValue((Object)value, out copy) ? copy : value;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
					return value;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (IsDataClass(type))
			{
				if (depth >= MaxDepth)
					return null;
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (IsSerializedField(field))
							field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
					}
				}
				return copy;
			}
			return value;
		}
	}
}
