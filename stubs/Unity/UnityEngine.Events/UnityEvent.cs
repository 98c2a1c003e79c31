// Stand-in for UnityEngine.Events: UnityEvent keeps its listeners and calls them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_listeners.Add(call);
		}

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}

		public void Invoke()
		{
			foreach (UnityAction listener in m_listeners.ToArray())
			{
				listener();
			}
		}
	}
}
