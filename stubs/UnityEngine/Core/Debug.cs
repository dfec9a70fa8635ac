// Stands in for UnityEngine.Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message?.ToString() ?? "Null"));

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		// The reflection frames of the message dispatch are left out.
		public static void LogException(Exception exception) =>
			Write("Exception: ", string.Join("\n", Array.FindAll(exception.ToString().Split('\n'), l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"))));
	}
}
