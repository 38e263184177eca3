// Stand-in for NGUI's EventDelegate: a target component and a method name (or a callback) that a widget calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	// An argument read from a member of an object when the delegate runs, such as a slider's value.
	[Serializable]
	public class Parameter {
		public UnityEngine.Object obj;
		public string field;

		public Parameter() {}

		public Parameter(UnityEngine.Object obj, string field) {
			this.obj = obj;
			this.field = field;
		}

		public object value {
			get { return obj.GetType().GetProperty(this.field).GetValue(obj); }
		}
	}

	public MonoBehaviour target;
	public string methodName;
	// Arguments for the method; a missing one gets the parameter's default.
	public object[] parameters;
	Callback callback;

	public EventDelegate() {}

	public EventDelegate(Callback call) {
		callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute() {
		if (callback != null) {
			callback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName))
			return;
		int n = parameters == null ? 0 : parameters.Length;
		MethodInfo method = null;
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (m.Name == methodName && (method == null || m.GetParameters().Length == n))
				method = m;
		if (method == null) {
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
			return;
		}
		ParameterInfo[] ps = method.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) {
			if (i < n)
				args[i] = parameters[i] is Parameter p ? p.value : parameters[i];
			else if (ps[i].HasDefaultValue)
				args[i] = ps[i].DefaultValue;
			else if (ps[i].ParameterType.IsValueType)
				args[i] = Activator.CreateInstance(ps[i].ParameterType);
		}
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null)
				d.Execute();
	}
}
