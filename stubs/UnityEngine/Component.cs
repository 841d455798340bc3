// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject,
// which get Unity's messages by name (any access level) and run coroutines and Invokes
// on the frame loop of World.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal bool awoken;
		internal bool started;
		internal bool enabledNow;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		internal void Attach(GameObject go)
		{
			owner = go;
			go.components.Add(this);
			World.Created(this);
		}

		internal object MemberwiseCloneComponent()
		{
			var clone = (Component)MemberwiseClone();
			clone.owner = null;
			clone.awoken = clone.started = clone.enabledNow = false;
			clone.destroyed = false;
			clone.ResetRuntime();
			return clone;
		}

		internal virtual void ResetRuntime() { }

		internal virtual bool IsEnabled { get { return true; } }

		/// <summary>Held back while a scene builder runs; the scene wakes once it is built.</summary>
		internal void Wake()
		{
			if (awoken || destroyed || World.Building) return;
			awoken = true;
			Messages.Send(this, "Awake");
		}

		internal void Enable()
		{
			if (enabledNow || !IsEnabled || destroyed || World.Building || !owner.activeInHierarchy) return;
			enabledNow = true;
			Messages.Send(this, "OnEnable");
		}

		/// <summary>Coroutines stop when the object goes inactive or is destroyed, not when a behaviour is disabled.</summary>
		internal void Disable(bool stopRuntime = false)
		{
			if (!enabledNow) return;
			enabledNow = false;
			if (stopRuntime) StopRuntime();
			Messages.Send(this, "OnDisable");
		}

		internal virtual void StopRuntime() { }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		/// <summary>
		/// A plain string comparison here, so an undefined tag just gives false, unlike Unity,
		/// which reports an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string other) { return owner.tag == other; }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value) Enable(); else Disable();
			}
		}

		internal override bool IsEnabled { get { return isEnabled; } }

		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal bool done;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<World.Invocation> invocations = new List<World.Invocation>();

		internal override void ResetRuntime()
		{
			coroutines = new List<Coroutine>();
			invocations = new List<World.Invocation>();
		}

		internal override void StopRuntime()
		{
			StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			coroutines.Add(co);
			World.Advance(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Messages.Call(this, methodName));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			coroutines.Remove(routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.Where(c => c.stack.Contains(routine)).ToList()) StopCoroutine(co);
		}

		/// <summary>
		/// Unlike Unity, which stops only coroutines started through the string overload, this
		/// matches any coroutine whose outermost routine's type name holds the method name in angle
		/// brackets, so it also stops ones started with an IEnumerator.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.stack.Last().GetType().Name.Contains("<" + methodName + ">")).ToList())
				StopCoroutine(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new World.Invocation { method = methodName, due = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new World.Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(i => i.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return invocations.Any(i => i.method == methodName);
		}

		public bool IsInvoking()
		{
			return invocations.Count > 0;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
