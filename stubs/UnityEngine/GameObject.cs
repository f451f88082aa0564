// Stand-in for the engine's GameObject: components, activation, messages, and the serialiser
// that fills empty serialised fields and clones hierarchies for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		private bool _activeSelf = true;

		public int layer;

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			AddComponent(typeof(Transform));
		}

		internal void _SetActiveSilently(bool value)
		{
			_activeSelf = value;
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
		}

		/// <summary>
		/// SetActive here calls no OnEnable or OnDisable on the object's scripts, unlike Unity,
		/// which calls them.
		/// </summary>
		public void SetActive(bool value)
		{
			_activeSelf = value;
			if (value)
			{
				Host.Wake(this);
			}
			else
			{
				Host.coroutines.ForEach(c => c.finished |= !c.owner.gameObject.activeInHierarchy);
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			if (c is Transform t)
			{
				transform = t;
			}
			Serializer.FillEmpty(c, 0);
			components.Add(c);
			Host.components.Add(c);
			if (!Host.loading && activeInHierarchy)
			{
				Host.Awake(c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject g in child.gameObject.Subtree())
				{
					yield return g;
				}
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (Deliver(methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int received = Subtree().ToList().Sum(g => g.Deliver(methodName, value));
			if (received == 0 && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		// Calls the method on every component of an active object; returns how many had it.
		private int Deliver(string methodName, object value)
		{
			int received = 0;
			if (!activeInHierarchy)
			{
				return 0;
			}
			// Messages reach scripts only, not the engine's own components (AudioSource.Play, ...).
			foreach (Component c in components.Where(c => c is MonoBehaviour).ToList())
			{
				MethodInfo m = Reflect.Find(c.GetType(), methodName, value == null ? 0 : -1, value) ?? Reflect.Find(c.GetType(), methodName, 1);
				if (m != null && !c.destroyed && (m.GetParameters().Length == 0 || Reflect.Accepts(m.GetParameters()[0].ParameterType, value)))
				{
					received++;
					Reflect.Call(c, m, value);
				}
			}
			return received;
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole here, so a name containing '/' matches only an object
			// with that exact name. Unity reads '/' as a path through the hierarchy.
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	// What the engine's serialiser does for the scripts: serialised fields are never null, and
	// Instantiate copies them with references into the clone pointing at the clone's own objects.
	internal static class Serializer
	{
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly)
					{
						yield return f;
					}
				}
			}
		}

		private static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void FillEmpty(object target, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type t = f.FieldType;
				// Empty fields are filled on the component and on at most three nested levels
				// below it. Unity's serializer goes up to ten levels deep.
				if (f.GetValue(target) != null || depth > 3)
				{
					continue;
				}
				if (t.IsArray)
				{
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(target, Activator.CreateInstance(t));
				}
				else if (IsPlainSerializable(t))
				{
					object value = New(t);
					FillEmpty(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			bool loading = Host.loading;
			Host.loading = true;
			GameObject clone = CloneObjects(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					foreach (FieldInfo f in Fields(from.GetType()))
					{
						f.SetValue(pair.Value, Copy(f.GetValue(from), map));
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.loading = loading;
			Host.Wake(clone);
			return clone;
		}

		private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name) { layer = source.layer };
			clone._SetActiveSilently(source.activeSelf);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.CopyLocal(source.transform, parent);
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				map[c] = clone.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				CloneObjects(child.gameObject, clone.transform, map);
			}
			return clone;
		}

		private static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Array a:
					Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
					{
						array.SetValue(Copy(a.GetValue(i), map), i);
					}
					return array;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						copy.Add(Copy(item, map));
					}
					return copy;
			}
			if (!IsPlainSerializable(value.GetType()))
			{
				// A field of a type Unity cannot serialize (a Dictionary, for example) keeps the
				// very same object in the clone here. Unity's clone leaves such a field as the new
				// object's own constructor set it.
				return value;
			}
			object result = New(value.GetType());
			foreach (FieldInfo f in Fields(value.GetType()))
			{
				f.SetValue(result, Copy(f.GetValue(value), map));
			}
			return result;
		}
	}
}
