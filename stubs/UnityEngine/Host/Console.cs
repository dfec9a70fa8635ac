// Stands in for a person at the device: reads console commands and drives the player loop.
using System;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine.Headless
{
	public static class Console
	{
		const string Help = "commands: wait <seconds> | screen | click <button>[#n] | type <input> <text> | key <KeyCode> | tap <x> <y> | send <object>[#n] <Method> [arg] | set <object> <field> <value> | quit";

		// What `screen` adds after the UI: the host registers what a player sees of the game world (lines ending in newlines).
		public static readonly System.Collections.Generic.List<Func<string>> ScreenSections = new System.Collections.Generic.List<Func<string>>();

		// Runs commands one a line until quit (by command or by the game) or the end of input.
		public static void Run(TextReader input)
		{
			// Commands from a file or pipe are echoed, so the transcript reads like a session.
			bool echo = input != System.Console.In || System.Console.IsInputRedirected;
			string line;
			while (!PlayerHost.QuitRequested && (line = input.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					continue;
				if (echo)
					System.Console.WriteLine("> " + line.Trim());
				Execute(line);
			}
			if (!PlayerHost.QuitRequested)
				Application.Quit();
			PlayerLoop.Shutdown();
		}

		// Runs one command; what it shows goes to stdout.
		public static void Execute(string line)
		{
			string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			string arg1 = words.Length > 1 ? words[1] : null;
			string rest = words.Length > 2 ? words[2] : null;
			try
			{
				switch (words[0])
				{
					case "wait":
						int frames = Math.Max(1, (int)Math.Round(Float(arg1) / Time.FrameSeconds));
						for (int i = 0; i < frames && !PlayerHost.QuitRequested; i++)
							PlayerLoop.RunFrame();
						break;
					case "screen":
						System.Console.WriteLine(UiConsole.Describe());
						foreach (Func<string> section in ScreenSections)
							System.Console.Write(section());
						break;
					case "click":
						if (!UiConsole.Click(line.Trim().Substring(words[0].Length).Trim()))
							System.Console.WriteLine("no active button or toggle: " + arg1);
						break;
					case "type":
						if (arg1 == null)
							throw new FormatException();
						if (!UiConsole.Type(arg1, rest ?? ""))
							System.Console.WriteLine("no active input field: " + arg1);
						break;
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg1, true));
						PlayerLoop.RunFrame();
						PlayerLoop.RunFrame();
						break;
					case "tap":
						UiConsole.Tap(new Vector2(Float(arg1), Float(rest)));
						break;
					case "send":
						Send(arg1, rest);
						break;
					case "set":
						Set(arg1, rest);
						break;
					case "quit":
						Application.Quit();
						PlayerLoop.Shutdown();
						break;
					default:
						System.Console.WriteLine(Help);
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				System.Console.WriteLine("bad command: " + line.Trim() + " (" + Help + ")");
			}
		}

		static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		// "send <object> <Method> [arg]": SendMessage with the argument converted to the method's parameter type
		// ("object#n": the n-th active object of that name or path).
		static void Send(string objectName, string rest)
		{
			string[] parts = (rest ?? "").Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			if (objectName == null || parts.Length == 0)
				throw new FormatException();
			int index = UiConsole.Index(ref objectName);
			GameObject go = index > 0
				? GameObject.All.Where(g => g != null && g.activeInHierarchy && UiConsole.Matches(g, objectName)).ElementAtOrDefault(index - 1)
				: GameObject.Find(objectName) ?? GameObject.All.Find(g => g != null && g.name == objectName);
			if (go == null)
			{
				System.Console.WriteLine("no object: " + objectName);
				return;
			}
			string method = parts[0];
			if (parts.Length == 1)
			{
				go.SendMessage(method, SendMessageOptions.RequireReceiver);
				return;
			}
			Type param = ParameterType(go, method);
			if (param == null && InvokeMany(go, method, parts[1]))
				return;
			object arg = param == null ? parts[1] : Prefab.Convert(parts[1].Trim(), param);
			// The editor calls nothing for a click in the scene view that hits no object
			if (arg is RaycastHit hit && hit.collider == null)
			{
				System.Console.WriteLine("nothing hit at " + parts[1].Trim());
				return;
			}
			go.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
		}

		// An editor button whose method takes several arguments (one word each), called as the editor calls it.
		static bool InvokeMany(GameObject go, string method, string args)
		{
			string[] words = args.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
					if (m.Name == method && m.GetParameters().Length == words.Length)
					{
						try { m.Invoke(mb, m.GetParameters().Select((p, i) => Prefab.Convert(words[i], p.ParameterType)).ToArray()); }
						catch (TargetInvocationException e) { System.Console.WriteLine("Exception: " + e.InnerException); }
						return true;
					}
			return false;
		}

		// "set <object> <field> <value>": an inspector field of one of the object's behaviours, in a descriptor line's form.
		static void Set(string objectName, string rest)
		{
			string[] parts = (rest ?? "").Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			GameObject go = objectName == null || parts.Length < 2 ? throw new FormatException() : GameObject.Find(objectName);
			if (go == null || !go.GetComponents<MonoBehaviour>().Any(mb => Prefab.SetMember(mb, parts[0], parts[1].Trim(), go)))
				System.Console.WriteLine("no field: " + objectName + " " + parts[0]);
		}

		// The parameter type of a one-argument method of that name on the object's behaviours (any access level).
		static Type ParameterType(GameObject go, string method)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length == 1)
							return m.GetParameters()[0].ParameterType;
			return null;
		}
	}
}
