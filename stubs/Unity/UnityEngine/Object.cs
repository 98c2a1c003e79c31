// Stand-in for UnityEngine.Object: the root of engine objects. A destroyed object compares equal
// to null, as in Unity; Destroy waits for the end of the frame.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string m_name;
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			GameObject go = component != null ? component.gameObject : target as GameObject;
			if (go != null)
			{
				go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			// A null original fails here with a NullReferenceException, while Unity throws an
			// ArgumentException saying the object is null.
			return Engine.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original, null);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Engine.Clone(original, parent);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.FindObjectOfType<T>();
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : (other == null && m_destroyed);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_destroyed;
		}
	}
}
