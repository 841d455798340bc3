// Stand-in for NGUI's EventDelegate: a target behaviour and the name of one of its methods,
// called by name (any access level; parameters left to their defaults) when the delegate runs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public bool isValid { get { return target != null && !string.IsNullOrEmpty(methodName); } }

	/// <summary>Calls the method; false when the target is gone or has no such method.</summary>
	public bool Execute()
	{
		if (!isValid) return false;
		MethodInfo method = FindMethod();
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
			return false;
		}
		object[] args = method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
		try
		{
			method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	MethodInfo FindMethod()
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(flags)
				.Where(x => x.Name == methodName && x.GetParameters().All(p => p.IsOptional || !p.ParameterType.IsValueType))
				.OrderBy(x => x.GetParameters().Length)
				.FirstOrDefault();
			if (m != null) return m;
		}
		return null;
	}

	/// <summary>Runs every delegate of the list, in order; a delegate may change the list while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToList())
			if (del != null) del.Execute();
	}
}
