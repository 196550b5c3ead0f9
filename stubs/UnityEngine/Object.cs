// Stand-in for the Unity engine, not the engine: the objects, components and behaviours that the
// game's scripts use, written from what they call. Engine.cs runs their frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal Object Copy() => (Object)MemberwiseClone();
		public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
		// Done at the end of the frame
		public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
	}

	public class GameObject : Object
	{
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; internal set; }

		public GameObject(string name, params System.Type[] components)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
			foreach (var type in components) AddComponent(type);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only sets the flag, whereas Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(System.Type type)
		{
			var component = (Component)System.Activator.CreateInstance(type);
			component.gameObject = this;
			if (component is Transform t)
			{
				// A RectTransform takes the place of the Transform
				if (components.Count > 0) components.RemoveAt(0);
				components.Insert(0, transform = t);
			}
			else components.Add(component);
			// Queued for Awake whether or not the object is active, whereas Unity holds Awake back
			// until the object is first active.
			if (component is MonoBehaviour b) Engine.waking.Add(b);
			return component;
		}
		public T GetComponent<T>() where T : Component
		{
			foreach (var c in components) if (c is T found) return found;
			return null;
		}
		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				var method = c is MonoBehaviour ? c.GetType().GetMethod(methodName, Engine.Flags) : null;
				if (method == null) continue;
				received = true;
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) => Debug.Log(message);
		// Calls the method after time seconds of scaled game time
		public void Invoke(string methodName, float time) => Engine.timers.Add((this, methodName, Engine.clock + time));
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public Transform GetChild(int index) => children[index];
	}

	public class RectTransform : Transform { }
}
