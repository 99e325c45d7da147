// Stand-in for what Unity's scenes and prefabs put in a component's inspector fields (they are not written here).
// When a game component is added, each null public or [SerializeField] field (inherited ones too; not static,
// readonly, [NonSerialized] or [HideInInspector]) gets:
//   - a game component type: the existing instance of that type (FindObjectOfType, active or not, not the component
//     itself), else the one on the registered object that holds that type (made now, under the component that owns
//     its field), else a new child GameObject named after the field holding a new one (filled the same way);
//   - an engine component type (Text, Image, Transform, ...): always a new child named after the field holding one,
//     since a scene never shares one Text between two fields;
//   - GameObject: a new child named after the field;
//   - where the host named the components that the scene's object behind a field holds (EngineHost.RegisterFieldObject:
//     a popup or panel, the wheel of the daily spin), a child holding them (a panel, or one the host named closed,
//     starts inactive, as the scene has it), which the fields that the host named as the same object
//     (RegisterSameObject) share;
//   - a value that the host gave the field (EngineHost.RegisterFieldValue: a number the scene sets);
//   - an asset type (Sprite, Texture2D, AudioClip, Font, Material, ...): a blank placeholder named after the field.
// Arrays and List<T> of these get new children / placeholders in their null slots ("field[i]"); a null one gets
// 5 slots of components or GameObjects (the only such arrays in the game are five-card hands and four glow objects,
// and code walks the card arrays by Length next to five-card lists) or 16 slots of assets (indexed by language,
// level or chip stack, never walked by Length). An empty list of which the host gave the scene's number of places
// (EngineHost.RegisterListSlots: seats, card places) gets that many slots; other empty lists stay empty (the game
// appends to them at run time). A null field of a [Serializable] plain class (a [HideInInspector] one too) gets a new
// object of that class, as Unity's serializer gives it.
// Engine components (from this assembly) manage their own fields and are not filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Inspector
	{
		private const int ComponentSlots = 5;
		private const int AssetSlots = 16;
		private static readonly Dictionary<string, int> s_ListSlots = new Dictionary<string, int>();

		// The scene's object behind an inspector field: the components it holds, and the one made for the loaded scene.
		private sealed class FieldObject
		{
			public Type Owner;
			public string Field;
			public Type[] Components;
			public bool Beside;
			public bool Closed;
			public GameObject Made;
		}

		private static readonly Dictionary<string, FieldObject> s_FieldObjects = new Dictionary<string, FieldObject>();
		private static readonly Dictionary<string, object> s_FieldValues = new Dictionary<string, object>();

		internal static void RegisterListSlots(Type componentType, string fieldName, int count)
		{
			s_ListSlots[componentType.FullName + "." + fieldName] = count;
		}

		internal static void RegisterFieldObject(Type componentType, string fieldName, bool beside, bool closed, Type[] components)
		{
			s_FieldObjects[componentType.FullName + "." + fieldName] = new FieldObject { Owner = componentType, Field = fieldName, Components = components, Beside = beside, Closed = closed };
		}

		internal static void RegisterSameObject(Type componentType, string fieldName, Type sameComponentType, string sameFieldName)
		{
			s_FieldObjects[componentType.FullName + "." + fieldName] = s_FieldObjects[sameComponentType.FullName + "." + sameFieldName];
		}

		internal static void RegisterFieldValue(Type componentType, string fieldName, object value)
		{
			s_FieldValues[componentType.FullName + "." + fieldName] = value;
		}

		internal static void ClearRegistrations()
		{
			s_ListSlots.Clear();
			s_FieldObjects.Clear();
			s_FieldValues.Clear();
		}

		// The registered object, made with its components once for the loaded scene: under the component that owns its
		// field (or the one being filled), or, where the host said so (a popup that shows itself), beside the panels under
		// that component's root object. A panel (a GameObject field), a popup beside or a closed object starts inactive.
		private static GameObject MakeFieldObject(FieldObject fo, MonoBehaviour filling)
		{
			if (fo.Made != null)
				return fo.Made;
			Component owner = fo.Owner.IsInstanceOfType(filling) ? filling : PlayerLoop.FindComponent(fo.Owner, null, true);
			Transform parent = (owner ?? filling).transform;
			FieldInfo field = fo.Owner.GetField(fo.Field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			GameObject go = new GameObject(fo.Field);
			go.transform.SetParent(fo.Beside ? parent.root : parent, false);
			if (fo.Beside || fo.Closed || field == null || field.FieldType == typeof(GameObject))
				go.SetActive(false);
			fo.Made = go;
			foreach (Type type in fo.Components)
				PlayerLoop.AddComponent(go, type);
			return go;
		}

		internal static void Fill(MonoBehaviour mb)
		{
			if (mb.m_Filled)
				return;
			mb.m_Filled = true;
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && t.Assembly != PlayerLoop.EngineAssembly; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsInspectorField(field))
						continue;
					try
					{
						object value;
						if (s_FieldValues.TryGetValue(field.DeclaringType.FullName + "." + field.Name, out value))
							field.SetValue(mb, Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
						FillField(mb, field);
					}
					catch (Exception e)
					{
						Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
					}
				}
			}
		}

		private static bool IsInspectorField(FieldInfo field)
		{
			return (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
				&& !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
				&& (!field.IsDefined(typeof(HideInInspector), false) || IsPlainData(field.FieldType));
		}

		// A [Serializable] plain class, which Unity's serializer always gives an object (a [HideInInspector] field too:
		// it is only hidden from the inspector, still serialized).
		private static bool IsPlainData(Type type)
		{
			return type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
				&& type.Assembly != typeof(string).Assembly && type.GetConstructor(Type.EmptyTypes) != null;
		}

		private static void FillField(MonoBehaviour owner, FieldInfo field)
		{
			Type type = field.FieldType;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Type element = type.GetElementType();
				if (!Fillable(element))
					return;
				Array array = (Array)field.GetValue(owner);
				if (array == null)
				{
					array = Array.CreateInstance(element, Slots(element));
					field.SetValue(owner, array);
				}
				for (int i = 0; i < array.Length; i++)
					if (array.GetValue(i) == null)
						array.SetValue(Make(element, field.Name + "[" + i + "]", owner, false), i);
			}
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				if (!Fillable(element))
					return;
				IList list = (IList)field.GetValue(owner);
				if (list == null)
				{
					list = (IList)Activator.CreateInstance(type);
					for (int i = 0; i < Slots(element); i++)
						list.Add(null);
					field.SetValue(owner, list);
				}
				else if (list.Count == 0 && s_ListSlots.TryGetValue(field.DeclaringType.FullName + "." + field.Name, out int slots))
				{
					for (int i = 0; i < slots; i++)
						list.Add(null);
				}
				for (int i = 0; i < list.Count; i++)
					if (list[i] == null)
						list[i] = Make(element, field.Name + "[" + i + "]", owner, false);
			}
			else if (Fillable(type) && field.GetValue(owner) == null)
			{
				FieldObject fo;
				if (s_FieldObjects.TryGetValue(field.DeclaringType.FullName + "." + field.Name, out fo))
				{
					GameObject go = MakeFieldObject(fo, owner);
					field.SetValue(owner, type == typeof(GameObject) ? go : (object)go.GetComponent(type));
				}
				else
					field.SetValue(owner, Make(type, field.Name, owner, true));
			}
			else if (IsPlainData(type) && field.GetValue(owner) == null)
			{
				// A [Serializable] plain class: Unity's serializer always gives the field an object.
				field.SetValue(owner, Activator.CreateInstance(type));
			}
		}

		private static int Slots(Type element)
		{
			return IsAsset(element) ? AssetSlots : ComponentSlots;
		}

		private static bool Fillable(Type type)
		{
			return type == typeof(GameObject) || PlayerLoop.CanAdd(type) || IsAsset(type);
		}

		private static bool IsAsset(Type type)
		{
			return typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
				&& type != typeof(GameObject) && type != typeof(Object) && !type.IsAbstract
				&& type.GetConstructor(Type.EmptyTypes) != null;
		}

		private static Object Make(Type type, string name, MonoBehaviour owner, bool useExisting)
		{
			if (IsAsset(type))
			{
				Object asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			if (useExisting && type != typeof(GameObject) && type.Assembly != PlayerLoop.EngineAssembly)
			{
				Component existing = PlayerLoop.FindComponent(type, owner, true);
				if (existing != null)
					return existing;
				foreach (FieldObject fo in s_FieldObjects.Values)
					if (Array.Exists(fo.Components, t => type.IsAssignableFrom(t))
						&& (fo.Owner.IsInstanceOfType(owner) || PlayerLoop.FindComponent(fo.Owner, null, true) != null))
						return MakeFieldObject(fo, owner).GetComponent(type);
			}
			GameObject child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject))
				return child;
			return PlayerLoop.AddComponent(child, type);
		}
	}
}
