// Stand-in for the Unity player loop (no Unity API of its own): it keeps the scene's GameObjects,
// sends Unity's messages by reflection, runs coroutines, destroys objects at the end of a frame and
// fills a new component's null serialized fields with blank placeholders, as a scene would.
// The host calls Run(frames); tests call Reset between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private const int M_MAX_PLACEHOLDER_DEPTH = 8;
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Object> s_toDestroy = new List<Object>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
		private static readonly List<Type> s_filling = new List<Type>();

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (!behaviour.m_started && behaviour.isActiveAndEnabled && !behaviour.m_destroyed)
				{
					behaviour.m_started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.m_started && behaviour.isActiveAndEnabled && !behaviour.m_destroyed)
				{
					Send(behaviour, "Update");
				}
			}
			// The newest first, so that a coroutine waiting on a nested one resumes in the frame
			// that the nested one ends.
			Coroutine[] coroutines = s_coroutines.ToArray();
			for (int i = coroutines.Length - 1; i >= 0; i--)
			{
				Step(coroutines[i]);
			}
			s_coroutines.RemoveAll(c => c.m_done);
			Input.EndFrame();
			EndFrame();
		}

		/// <summary>Destroys every object at once and sets the clock back to zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			s_objects.Clear();
			s_toDestroy.Clear();
			s_coroutines.Clear();
			Time.frameCount = 0;
			Time.time = 0f;
		}

		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_dontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static GameObject Find(string name)
		{
			return s_objects.Find(go => go.name == name && go.activeInHierarchy && !go.m_destroyed);
		}

		internal static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in s_objects)
			{
				if (go.activeInHierarchy && !go.m_destroyed)
				{
					T found = go.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				foreach (Component component in go.m_components)
				{
					if (component is MonoBehaviour)
					{
						result.Add((MonoBehaviour)component);
					}
				}
			}
			return result;
		}

		internal static void Send(Component component, string message, object argument = null)
		{
			Type type = component.GetType();
			Type[] parameters = argument != null ? new[] { argument.GetType() } : Type.EmptyTypes;
			string key = type.FullName + "." + message + parameters.Length;
			MethodInfo method;
			if (!s_messages.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				s_messages[key] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, argument != null ? new[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		// Activation: Awake once, then OnEnable for an enabled behaviour.
		internal static void Activate(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.m_destroyed)
			{
				return;
			}
			if (!behaviour.m_awoken)
			{
				behaviour.m_awoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.m_onEnableSent && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.m_onEnableSent = true;
				Send(behaviour, "OnEnable");
			}
		}

		private static void Deactivate(Component component, bool stopCoroutines)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null)
			{
				return;
			}
			if (stopCoroutines)
			{
				StopCoroutines(behaviour);
			}
			if (behaviour.m_onEnableSent)
			{
				behaviour.m_onEnableSent = false;
				Send(behaviour, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			GameObject go = behaviour.gameObject;
			if (go == null || !go.m_inScene || !go.activeInHierarchy)
			{
				return;
			}
			if (behaviour.enabled)
			{
				Activate(behaviour);
			}
			else
			{
				Deactivate(behaviour, false);
			}
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> states = new List<KeyValuePair<GameObject, bool>>();
			CollectActiveStates(root, states);
			return states;
		}

		private static void CollectActiveStates(GameObject go, List<KeyValuePair<GameObject, bool>> states)
		{
			states.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			foreach (Transform child in go.transform)
			{
				CollectActiveStates(child.gameObject, states);
			}
		}

		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> state in before)
			{
				GameObject go = state.Key;
				if (!go.m_inScene || go.m_destroyed || go.activeInHierarchy == state.Value)
				{
					continue;
				}
				foreach (Component component in go.m_components.ToArray())
				{
					if (go.activeInHierarchy)
					{
						Activate(component);
					}
					else
					{
						Deactivate(component, true);
					}
				}
			}
		}

		// Destruction
		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !s_toDestroy.Contains(obj))
			{
				s_toDestroy.Add(obj);
			}
		}

		private static void EndFrame()
		{
			while (s_toDestroy.Count > 0)
			{
				Object obj = s_toDestroy[0];
				s_toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_components.ToArray())
				{
					DestroyComponent(c);
				}
				if (go.transform.parent != null)
				{
					go.transform.SetParent(null, false);
				}
				s_objects.Remove(go);
				go.m_destroyed = true;
			}
			else if (component is Transform)
			{
				// Destroying a Transform destroys its whole GameObject here; Unity refuses and
				// logs an error instead.
				DestroyNow(component.gameObject);
			}
			else if (component != null)
			{
				DestroyComponent(component);
				component.gameObject.m_components.Remove(component);
			}
			else
			{
				// Any other object is only flagged as destroyed here; Unity also sends a
				// ScriptableObject its OnDestroy message.
				obj.m_destroyed = true;
			}
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Deactivate(behaviour, true);
				if (behaviour.m_awoken)
				{
					Send(behaviour, "OnDestroy");
				}
			}
			component.m_destroyed = true;
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			s_coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in s_coroutines)
			{
				if (coroutine.m_owner == owner)
				{
					coroutine.m_done = true;
				}
			}
		}

		private static void Step(Coroutine coroutine)
		{
			if (coroutine.m_done || (coroutine.m_wait != null && coroutine.m_wait()))
			{
				return;
			}
			coroutine.m_wait = null;
			bool more;
			try
			{
				more = coroutine.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutine.m_done = true;
				return;
			}
			object current = coroutine.m_routine.Current;
			int frame = Time.frameCount;
			if (current is WaitForSeconds)
			{
				float end = Time.time + ((WaitForSeconds)current).m_seconds;
				coroutine.m_wait = () => Time.time < end;
			}
			else if (current is IEnumerator)
			{
				Coroutine nested = StartCoroutine(coroutine.m_owner, (IEnumerator)current);
				coroutine.m_wait = () => !nested.m_done;
			}
			else if (current is Coroutine)
			{
				Coroutine nested = (Coroutine)current;
				coroutine.m_wait = () => !nested.m_done;
			}
			else if (current is AsyncOperation)
			{
				AsyncOperation operation = (AsyncOperation)current;
				coroutine.m_wait = () => !operation.isDone;
			}
			else
			{
				// Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, just
				// waits one frame here; Unity gives each of these its own timing.
				coroutine.m_wait = () => Time.frameCount == frame;
			}
		}

		// Scenes and prefabs: placeholders for null serialized fields, and clones.
		internal static void FillPlaceholders(Component component)
		{
			if (IsEngineType(component.GetType()) || s_filling.Count >= M_MAX_PLACEHOLDER_DEPTH)
			{
				return;
			}
			s_filling.Add(component.GetType());
			try
			{
				foreach (FieldInfo field in SerializedFields(component.GetType()))
				{
					if (field.GetValue(component) == null)
					{
						object placeholder = Placeholder(field, component.gameObject);
						if (placeholder != null)
						{
							field.SetValue(component, placeholder);
						}
					}
				}
			}
			finally
			{
				s_filling.RemoveAt(s_filling.Count - 1);
			}
		}

		private static object Placeholder(FieldInfo field, GameObject owner)
		{
			Type type = field.FieldType;
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(type);
			}
			// Unity leaves an unassigned object reference null on a new component; here a
			// GameObject or component field gets a new child object named after the field, and any
			// other concrete engine object gets a blank instance.
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || s_filling.Contains(type))
			{
				return null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject child = new GameObject(field.Name, owner.m_inScene);
				child.transform.SetParent(owner.transform, false);
				return type == typeof(GameObject) ? (object)child : child.AddComponent(type);
			}
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = field.Name;
			return blank;
		}

		private static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly;
		}

		private static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly)
					{
						fields.Add(field);
					}
				}
			}
			return fields;
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject sourceRoot = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (sourceRoot == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Every field is copied as it stands here, private and unserialized ones too;
				// Unity's Instantiate copies only serialized data.
				foreach (FieldInfo field in AllFields(original.GetType()))
				{
					field.SetValue(copy, field.GetValue(original));
				}
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> created = new List<GameObject>();
			GameObject root = CloneTree(sourceRoot, map, created);
			root.name = sourceRoot.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			root.transform.SetParent(parent, false);
			foreach (GameObject go in created)
			{
				go.m_inScene = true;
				Register(go);
			}
			foreach (GameObject go in created)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.m_components.ToArray())
					{
						Activate(component);
					}
				}
			}
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.CopyFrom(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			created.Add(copy);
			foreach (Component component in source.m_components)
			{
				if (!(component is Transform))
				{
					Component c = (Component)Activator.CreateInstance(component.GetType(), true);
					c.Attach(copy);
					copy.m_components.Add(c);
					map[component] = c;
				}
			}
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CloneTree(child.gameObject, map, created);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			Behaviour behaviour = source as Behaviour;
			if (behaviour != null)
			{
				((Behaviour)copy).enabled = behaviour.enabled;
			}
			foreach (FieldInfo field in AllFields(source.GetType()))
			{
				if (IsEngineType(field.DeclaringType) && field.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
				{
					continue;
				}
				if (!IsEngineType(field.DeclaringType) && !SerializedFields(source.GetType()).Contains(field))
				{
					continue;
				}
				field.SetValue(copy, Remap(field.GetValue(source), map));
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			if (value is Events.UnityEventBase)
			{
				// A copied event starts with no listeners here; Unity keeps its persistent
				// listeners in the clone.
				return Activator.CreateInstance(value.GetType());
			}
			IList list = value as IList;
			if (list != null && !(value is string))
			{
				IList copy = value is Array ? (IList)Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
				for (int i = 0; i < list.Count; i++)
				{
					if (value is Array)
					{
						copy[i] = Remap(list[i], map);
					}
					else
					{
						copy.Add(Remap(list[i], map));
					}
				}
				return copy;
			}
			// Instances of serializable classes are shared with the source here; Unity gives the
			// clone its own copies.
			return value;
		}

		private static List<FieldInfo> AllFields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			return fields;
		}
	}
}
