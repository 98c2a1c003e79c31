// Stand-in for Unity's JNI bridge, AndroidJavaObject and AndroidJavaClass: there is no Android
// device here, so every Java call returns null (or the type's default).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_className;

		public AndroidJavaObject(string className)
		{
			m_className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
