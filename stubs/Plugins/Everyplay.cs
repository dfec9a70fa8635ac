// Stands in for the Everyplay replay SDK: recording is not supported here, so nothing is recorded; the calls are accepted.
using UnityEngine;

public static class Everyplay
{
	public static void Initialize() { }

	public static bool IsRecordingSupported() => false;

	public static bool IsRecording() => false;

	public static void StartRecording() { }

	public static void StopRecording() { }

	public static void TakeThumbnail() { }

	public static void SetThumbnailTargetTexture(Texture2D texture) { }

	public static void SetMetadata(string key, object value) { }

	public static void PlayLastRecording() => Debug.Log("[Everyplay] no recording to play");

	public static void ShowSharingModal() => Debug.Log("[Everyplay] no recording to share");

	public static void Show() => Debug.Log("[Everyplay] community");
}
