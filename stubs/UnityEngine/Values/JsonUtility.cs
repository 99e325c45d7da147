// Stand-in for Unity's UnityEngine.JsonUtility, through System.Text.Json (the engine can't be had here).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Like Unity: public fields only (no properties, no [NonSerialized] fields); enums as numbers.
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers = { KeepSerializedFields }
			}
		};

		private static void KeepSerializedFields(JsonTypeInfo typeInfo)
		{
			if (typeInfo.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
			{
				FieldInfo field = typeInfo.Properties[i].AttributeProvider as FieldInfo;
				if (field == null || field.IsNotSerialized)
				{
					typeInfo.Properties.RemoveAt(i);
				}
			}
		}

		public static string ToJson(object obj)
		{
			if (obj == null)
			{
				return "";
			}
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		// Bad JSON throws ArgumentException, as Unity's does.
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return default(T);
			}
			try
			{
				return JsonSerializer.Deserialize<T>(json, options);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}
}
