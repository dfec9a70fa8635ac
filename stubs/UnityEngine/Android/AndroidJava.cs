// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException).
//
// Registry API for the Java-side stand-ins (used by stubs/Plugins and by tests):
//   UnityEngine.AndroidJavaRegistry.Register(string className, object javaSideObject)
//     binds a Java class name (e.g. "com.unity3d.player.UnityPlayer", "java.util.Locale") to a C# object;
//     registering the same name again replaces the earlier object.
//   new AndroidJavaClass(className) throws AndroidJavaException when nothing is registered under the name,
//     as on a device without that class.
//   CallStatic<T>/Call(method, args...) call the public method of that name (matching argument count) on the
//     registered object; GetStatic<T>(name) reads its public field or property of that name.
//   A result that is not a primitive or string and is asked for as AndroidJavaObject is wrapped, so
//     further Call/Get on it go to that returned C# object the same way.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJavaRegistry
	{
		private static readonly Dictionary<string, object> _classes = new Dictionary<string, object>();

		public static void Register(string className, object javaSideObject) { _classes[className] = javaSideObject; }

		internal static object Find(string className)
		{
			if (!_classes.TryGetValue(className, out var target))
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return target;
		}
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		private readonly object _target;

		internal AndroidJavaObject(object target) { _target = target; }

		public void Call(string methodName, params object[] args) => Invoke(methodName, args);

		public void Dispose() { }

		internal object Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			var method = _target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null)
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			try
			{
				return method.Invoke(method.IsStatic ? null : _target, args);
			}
			catch (TargetInvocationException e)
			{
				throw new AndroidJavaException(e.InnerException?.Message ?? e.Message);
			}
		}

		internal object Read(string fieldName)
		{
			var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			var type = _target.GetType();
			var field = type.GetField(fieldName, flags);
			if (field != null)
				return field.GetValue(field.IsStatic ? null : _target);
			var property = type.GetProperty(fieldName, flags);
			if (property == null)
				throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			return property.GetValue(property.GetMethod.IsStatic ? null : _target);
		}

		internal static T Convert<T>(object value)
		{
			if (value == null)
				return default;
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}
	}

	// Static calls and fields go to the object registered under the class name
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(AndroidJavaRegistry.Find(className)) { }

		public T CallStatic<T>(string methodName, params object[] args) => Convert<T>(Invoke(methodName, args));
		public T GetStatic<T>(string fieldName) => Convert<T>(Read(fieldName));
	}
}
