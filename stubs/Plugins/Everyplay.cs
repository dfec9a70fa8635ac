// Stands in for the Everyplay replay SDK: recording is supported; a recording holds the metadata set while it runs, and the last one is printed when played or shared.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
	static bool _recording;
	static Dictionary<string, object> _metadata = new Dictionary<string, object>();
	static string _lastRecording;

	public static void Initialize() { }

	public static bool IsRecordingSupported() => true;

	public static bool IsRecording() => _recording;

	public static void StartRecording()
	{
		_recording = true;
		_metadata.Clear();
	}

	public static void StopRecording()
	{
		if (!_recording)
			return;
		_recording = false;
		_lastRecording = string.Join(", ", _metadata.Select(m => m.Key + " " + m.Value));
	}

	public static void TakeThumbnail() { }

	public static void SetThumbnailTargetTexture(Texture2D texture) { }

	public static void SetMetadata(string key, object value) => _metadata[key] = value;

	public static void PlayLastRecording() => Debug.Log(_lastRecording == null ? "[Everyplay] no recording to play" : "[Everyplay] playing the last recording: " + _lastRecording);

	public static void ShowSharingModal() => Debug.Log(_lastRecording == null ? "[Everyplay] no recording to share" : "[Everyplay] sharing the last recording: " + _lastRecording);

	public static void Show() => Debug.Log("[Everyplay] community");
}
