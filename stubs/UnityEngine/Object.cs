// Stand-in for the engine's object model: Object, Component, Behaviour, MonoBehaviour and the
// message, coroutine and invoke calls the scripts make. Own code; no drawing, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal double resumeAt;
		internal bool finished;
	}

	/// <summary>
	/// isDone is a settable field here; in Unity it is a read-only property the engine updates, so
	/// assigning it compiles only against this stub.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}

	public class Object
	{
		[NonSerialized]
		internal bool destroyed;

		[NonSerialized]
		private string _name;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : (o == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Host.destroyQueue.Add(obj);
			}
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Serializer.Clone(source, position, rotation);
			return original is GameObject ? clone : clone.GetComponent(original.GetType());
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<GameObject> live = Host.objects.Where(g => g.activeInHierarchy);
			Object[] found = type == typeof(GameObject) ? live.ToArray() : live.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public class Component : Object
	{
		[NonSerialized]
		internal GameObject go;

		[NonSerialized]
		internal bool awoken;

		[NonSerialized]
		internal bool started;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public Renderer renderer
		{
			get { return go.renderer; }
		}

		public AudioSource audio
		{
			get { return go.audio; }
		}

		public Collider collider
		{
			get { return go.collider; }
		}

		public Camera camera
		{
			get { return go.camera; }
		}

		public Animation animation
		{
			get { return go.animation; }
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return go.GetComponentsInChildren(type);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			go.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			go.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.BroadcastMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		/// <summary>
		/// Setting this only stores the flag; in Unity, changing enabled on a MonoBehaviour also
		/// calls its OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}

		/// <summary>
		/// Unity also offers StartCoroutine(string, object) and StopCoroutine, which this stub
		/// lacks.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Reflect.Find(GetType(), methodName, 0).Invoke(this, null));
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			Host.coroutines.ForEach(c => c.finished |= c.owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(Tuple.Create(this, methodName, Time.time + (double)time));
		}

		public bool IsInvoking(string methodName)
		{
			return Host.invokes.Any(i => i.Item1 == this && i.Item2 == methodName);
		}

		/// <summary>
		/// Needs a method name; Unity also has a parameterless CancelInvoke that cancels every
		/// pending Invoke on the behaviour.
		/// </summary>
		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => i.Item1 == this && i.Item2 == methodName);
		}
	}

	// Finds methods by name in a type and its bases, any access, as the engine's messages do.
	internal static class Reflect
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// paramCount -1: a method with one parameter that accepts value, else one with none.
		internal static MethodInfo Find(Type type, string name, int paramCount, object value = null)
		{
			if (paramCount < 0)
			{
				MethodInfo one = Find(type, name, 1);
				if (one != null && Accepts(one.GetParameters()[0].ParameterType, value))
				{
					return one;
				}
				return Find(type, name, 0);
			}
			var key = (type, name, paramCount);
			if (!cache.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethod);
				}
				cache[key] = found;
			}
			return found;
		}

		internal static bool Accepts(Type p, object value)
		{
			return value == null ? !p.IsValueType : p.IsInstanceOfType(value) || (p.IsPrimitive && value is IConvertible);
		}

		// Calls the method; one returning IEnumerator is started as a coroutine.
		internal static void Call(Component target, MethodInfo m, object value)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { m.GetParameters()[0].ParameterType.IsInstanceOfType(value) || value == null ? value : Convert.ChangeType(value, m.GetParameters()[0].ParameterType) };
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + target.GetType().Name + "." + m.Name + "\n" + e.InnerException.StackTrace);
				return;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb)
			{
				mb.StartCoroutine(routine);
			}
		}
	}
}
