// Part of the stand-in engine (no Unity type): a scene or prefab holds an object for each of its
// serialized references, while the builders write only the objects the code reaches. This fills
// each null serialized reference of an engine or NGUI type with a blank child named after the
// field, and each null list or array with an empty one. The game's own classes are never made.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class World
	{
		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Fills the placeholders of the game's components in the object and its children, active or not.</summary>
		public static void FillPlaceholders(GameObject root)
		{
			FillPlaceholders(root.GetComponentsInChildren<Component>(true));
		}

		internal static void FillPlaceholders(IEnumerable<Component> components)
		{
			foreach (Component c in components)
			{
				if (!c || c.GetType().Assembly == typeof(World).Assembly) continue;
				foreach (FieldInfo field in SerializedFields(c.GetType()))
				{
					if (field.GetValue(c) != null) continue;
					object value = Placeholder(c, field.Name, field.FieldType);
					if (value != null) field.SetValue(c, value);
				}
			}
		}

		/// <summary>Public or [SerializeField] instance fields of the game's classes, base classes included.</summary>
		static FieldInfo[] SerializedFields(Type type)
		{
			if (serializedFields.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var found = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(World).Assembly; t = t.BaseType)
				found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
			return serializedFields[type] = found.ToArray();
		}

		static object Placeholder(Component owner, string name, Type type)
		{
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type.Assembly != typeof(World).Assembly || type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
			Type concrete = type.IsAbstract ? Concrete(type) : type;
			if (concrete == null) return null;
			var child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) return child;
			if (type.IsAssignableFrom(typeof(Transform))) return child.transform;
			return child.AddComponent(concrete);
		}

		/// <summary>A concrete engine or NGUI subclass of an abstract one: a fade for a tweener.</summary>
		static Type Concrete(Type abstractType)
		{
			if (abstractType == typeof(UITweener)) return typeof(TweenAlpha);
			return typeof(World).Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && !t.ContainsGenericParameters && abstractType.IsAssignableFrom(t));
		}
	}
}
