// Stand-in for the Unity engine: objects, game objects, components and behaviours, as the game's scripts call them.
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as the scripts' null checks expect.
		static object Alive(Object o) { return (object)o == null || o.destroyed ? null : o; }
		public static bool operator ==(Object a, Object b) { return Alive(a) == Alive(b); }
		public static bool operator !=(Object a, Object b) { return Alive(a) != Alive(b); }
		public static implicit operator bool(Object o) { return Alive(o) != null; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void Destroy(Object obj, float t) { Engine.later.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).keep = true; }

		/// <summary>
		/// This stub searches only components, so asking for GameObject gives an empty array, where
		/// Unity returns the game objects themselves.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.Live().Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, keep;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(typeof(Transform));
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			Engine.AwakeAll();
		}

		/// <summary>
		/// Only whole names match in this stub, unlike Unity, where a name containing a slash is
		/// read as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			comps.Add(c);
			Engine.AwakeAll();
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.TypeNamed(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(this, methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	}

	public class Component : Object
	{
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>
	/// Position and scale through the parents (no rotation is applied to children). Setting
	/// parent keeps the local values.
	/// </summary>
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

		public Vector3 lossyScale { get { return parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent is null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent is null) { localPosition = value; return; }
				Vector3 d = value - parent.position, s = parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		/// <summary>
		/// This stub adds the angles axis by axis and wraps each into 0 to 360, where Unity
		/// composes the turn as a rotation in local space; the two differ once more than one axis
		/// turns.
		/// </summary>
		public void Rotate(Vector3 eulerAngles)
		{
			Vector3 e = localEulerAngles + eulerAngles;
			localEulerAngles = new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));
		}
	}
}
