// Stand-in for the Unity engine: objects, components and transforms, written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool gone => destroyed;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.gone, bNull = (object)b == null || b.gone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Equals compares references only, unlike Unity, whose Equals uses the same
		/// null-or-destroyed rule as ==, so a destroyed object's Equals(null) is false here but
		/// true in Unity.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// The cast means only a GameObject can be copied here, and anything else throws; Unity
			// also instantiates a component and returns the copied component.
			var copy = Serializer.CopyTree(((GameObject)original), map);
			foreach (var pair in map)
				if (pair.Key is Component from)
					Serializer.CopyFields(from, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.AwakeTree(copy);
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.toDestroy.Add(obj);
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !gone && (transform.parent == null ? !prefab : transform.parent.gameObject.inScene);

		/// <summary>
		/// Only an exact name match is found here; Unity's GameObject.Find also takes a path with
		/// '/' separators to reach children.
		/// </summary>
		public static GameObject Find(string name) =>
			Engine.objects.FirstOrDefault(g => g.name == name && g.inScene && g.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.AwakeTree(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			if (c is RectTransform rect)
			{
				// A UI object's transform is a RectTransform, as in Unity.
				rect.go = this;
				rect.localPosition = transform.localPosition;
				components[0] = rect;
				return c;
			}
			Attach(c);
			if (c is MonoBehaviour b)
			{
				Serializer.FillFields(b);
				if (inScene && activeInHierarchy && !Engine.loading) Engine.Awake(b);
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName) => SendMessage(methodName, Engine.NoValue, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, Engine.NoValue, options);

		/// <summary>Calls the method of that name on every script of this object; inactive objects get nothing.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (gone || !activeInHierarchy) return;
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
			{
				var m = Engine.Method(b.GetType(), methodName);
				if (m == null) continue;
				received = true;
				var p = m.GetParameters();
				object[] args = null;
				if (p.Length > 0)
				{
					var type = p[0].ParameterType;
					if (value == Engine.NoValue && p[0].HasDefaultValue) args = new[] { p[0].DefaultValue };
					else if (value == null ? !type.IsValueType : value != Engine.NoValue && type.IsInstanceOfType(value)) args = new[] { value };
					else
					{
						Debug.LogError("Failed to call function " + methodName + " of class " + b.GetType().Name + ": " +
							(value == Engine.NoValue ? "no value" : value.GetType().Name) + " given, " + type.Name + " needed");
						continue;
					}
				}
				Engine.Run(() => m.Invoke(b, args));
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		internal override bool gone => destroyed || go.gone;
		public T GetComponent<T>() => go.GetComponent<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var p = position;
				var r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		/// <summary>
		/// Only direct children are searched, by exact name; Unity's Find also follows a '/' path
		/// through deeper children.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => !c.gone && c.name == name);
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
