// Stand-in for UnityEngine.Object: the base of everything the engine owns. Headless; keeps a
// name, is destroyed at the end of the frame (or at once outside a frame), compares equal to
// null once destroyed, and clones whole hierarchies with Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!obj) return;
			if (t > 0f) { World.DestroyLater(obj, t); return; }
			World.Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj) World.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are searched here, so FindObjectsOfType<GameObject>() gives an empty
			// array, where Unity returns the active game objects.
			return World.AllComponents().Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			foreach (var pair in map.ToList())
				if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
			copy.name = source.name + "(Clone)";
			// A registered prefab is kept inactive out of the world; its clone is active, as a prefab asset is.
			if (Resources.IsAsset(source)) copy.selfActive = true;
			copy.Activate();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.selfActive = source.selfActive;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyLocal(source.transform);
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component clone = (Component)c.MemberwiseCloneComponent();
				clone.Attach(copy);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children.ToList())
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void RemapFields(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					// Only a field that itself holds an object of the copied tree is pointed at
					// its copy; references inside arrays or lists keep the originals, where Unity
					// remaps serialized ones too.
					if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
				}
		}
	}
}
