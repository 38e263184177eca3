// Stand-in for the Unity engine's UnityEngine.Object: naming, equality with null after Destroy, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Gives the short type name, as in Cube (GameObject), unlike Unity, which gives the full
		/// name, as in Cube (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Does nothing in this stub, while Unity keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// The delay t is ignored here, unlike Unity, which destroys the object only after t
		/// seconds.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) { EngineLoop.DestroyLater(obj); }

		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
			t.position = position;
			t.localRotation = rotation;
			return clone;
		}

		/// <summary>Clones the whole tree of the original's GameObject; references inside it point inside the clone.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.isAsset = false;
			EngineLoop.Activate(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			copy.tag = source.tag;
			copy.isAsset = true; // no lifecycle until the whole tree is copied
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			if (parent != null)
				copy.transform.SetParent(parent, false);
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					Component added = copy.AddComponent(c.GetType());
					if (c is Behaviour b)
						((Behaviour)added).enabledFlag = b.enabledFlag;
					map[c] = added;
				}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) {
						object value = CopyValue(f.GetValue(from), map);
						if (value != Skip)
							f.SetValue(to, value);
					}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static readonly object Skip = new object();

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value) {
			case null:
				return null;
			case Object o:
				return map.TryGetValue(o, out Object inside) ? inside : o;
			case string _:
				return value;
			case Array a:
				Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object v = CopyValue(a.GetValue(i), map);
					if (v == Skip)
						return Skip;
					arr.SetValue(v, i);
				}
				return arr;
			case IList l when value.GetType().IsGenericType:
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in l) {
					object v = CopyValue(item, map);
					if (v == Skip)
						return Skip;
					list.Add(v);
				}
				return list;
			}
			Type type = value.GetType();
			if (!type.IsClass)
				return value;
			if (!type.IsDefined(typeof(SerializableAttribute), false))
				return Skip; // the engine keeps only serializable data: the clone has its own initial value
			object copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, map);
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
