// Stand-in for UnityEngine audio (AudioClip, AudioSource, AudioListener): no sound, plays are written to the .NET debug trace.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() { }
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public void Play() => Trace("play", clip);
		public void Stop() { }
		public void Pause() { }
		public void UnPause() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) => Trace("play one shot", clip);
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Trace("play at " + position, clip);

		static void Trace(string what, AudioClip clip)
			=> System.Diagnostics.Debug.WriteLine("Audio: " + what + " " + (clip != null ? clip.name : "(no clip)"));
	}
}
