// Stand-in for UnityEngine.GameObject: components, hierarchy (through its Transform, always a
// RectTransform here) and active flags; activation sends Awake, OnEnable and OnDisable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_inScene;
		private bool m_activeSelf = true;
		private Transform m_transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = new RectTransform();
			m_transform.Attach(this);
			m_components.Add(m_transform);
			m_inScene = inScene;
			if (inScene)
			{
				Engine.Register(this);
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_transform.parent;
				return m_activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
			{
				return;
			}
			List<KeyValuePair<GameObject, bool>> before = Engine.ActiveStates(this);
			m_activeSelf = value;
			Engine.ApplyActivation(before);
		}

		public bool CompareTag(string tag)
		{
			// Any string is simply compared here; Unity reports an error for a tag that is not
			// defined in the project.
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return m_transform;
			}
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent<Component>(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.Attach(this);
			m_components.Add(component);
			Engine.FillPlaceholders(component);
			if (m_inScene && activeInHierarchy)
			{
				Engine.Activate(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent<Component>(typeof(T));
		}

		private T GetComponent<T>(Type type) where T : class
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.m_destroyed)
				{
					return component as T;
				}
			}
			return null;
		}

		/// <summary>
		/// Children on inactive objects are searched too here; Unity skips them unless
		/// includeInactive is true.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in m_components)
			{
				if (component is T && !component.m_destroyed)
				{
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in m_transform)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public static GameObject Find(string name)
		{
			// Only an exact name matches here; Unity also accepts a path with slashes.
			return Engine.Find(name);
		}
	}
}
