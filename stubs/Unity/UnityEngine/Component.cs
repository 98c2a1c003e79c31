// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: what is attached to a GameObject,
// and the components that can be enabled and disabled.
namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject m_gameObject;

		internal void Attach(GameObject gameObject)
		{
			m_gameObject = gameObject;
		}

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && gameObject.activeInHierarchy; }
		}
	}
}
