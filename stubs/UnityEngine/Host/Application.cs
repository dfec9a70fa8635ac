// Stands in for UnityEngine.Application, Screen and their enums (headless Android device).
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		public static string dataPath => Path.Combine(PlayerHost.ProjectDir, "Assets");
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static string persistentDataPath => PlayerHost.DataPath;
		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(PlayerHost.DataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// Always Android in this stub, where Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Only prints the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url)
		{
			System.Console.WriteLine("[Application] OpenURL " + url);
		}

		/// <summary>Saves PlayerPrefs and ends the player loop.</summary>
		public static void Quit()
		{
			System.Console.WriteLine("[Application] Quit");
			PlayerPrefs.Save();
			PlayerHost.QuitRequested = true;
		}

		/// <summary>Writes a blank screen-sized PNG to persistentDataPath/fileName.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			System.Console.WriteLine("[Application] CaptureScreenshot " + fileName);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity, which reports the actual screen.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static float dpi => 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
