/*
 * Layers a perspective far camera, an orthographic main camera and a perspective near camera by
 * depth, so the far camera draws first and the near camera draws last. Each frame, the clipping
 * range is split at the main camera's distance, and both perspective cameras get matching fields
 * of view.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ParallaxCamera : MonoBehaviour
{
	#region Field

	public Camera MainCamera;
	public Camera FarCamera;
	public Camera NearCamera;

	#endregion // Field

	#region Method

	private void OnEnable()
	{
		InitCameras();
	}

	void LateUpdate()
	{
		UpdateCameras();
	}

	public void InitCameras()
	{
		if(FarCamera != null) {
			FarCamera.transform.localPosition = Vector3.zero;
			FarCamera.transform.rotation = Quaternion.identity;
			FarCamera.transform.localScale = Vector3.one;
			FarCamera.orthographic = false;
			FarCamera.clearFlags = CameraClearFlags.SolidColor;
			FarCamera.depth = -2.0f;
			FarCamera.transparencySortMode = TransparencySortMode.Orthographic;
		}
		
		if(MainCamera != null) {
			MainCamera.orthographic = true;
			MainCamera.clearFlags = CameraClearFlags.Nothing;
			MainCamera.depth = -1.0f;
		}
		
		
		if(NearCamera != null) {
			NearCamera.transform.localPosition = Vector3.zero;
			NearCamera.transform.rotation = Quaternion.identity;
			NearCamera.transform.localScale = Vector3.one;
			NearCamera.orthographic = false;
			NearCamera.clearFlags = CameraClearFlags.Depth;
			NearCamera.depth = 0.0f;
			NearCamera.transparencySortMode = TransparencySortMode.Orthographic;
		}
	}

	public void UpdateCameras()
	{
		if(MainCamera == null || FarCamera == null || NearCamera == null)
			return;

		float orthSize = MainCamera.orthographicSize;

		float dist = Mathf.Abs(MainCamera.transform.position.z);
		
		// The far camera draws from the main camera's distance out to its far plane. The near
		// camera draws from the main camera's near plane to that same distance, so the two ranges
		// meet without overlap.
		FarCamera.nearClipPlane = dist;
		FarCamera.farClipPlane = MainCamera.farClipPlane;
		
		NearCamera.farClipPlane = dist;
		NearCamera.nearClipPlane = MainCamera.nearClipPlane;

		// This field of view makes the frustum height at dist equal the orthographic view. For
		// example, orthographicSize 5 at dist 5 gives 2 × atan(1) = 90 degrees.
		float alpha = Mathf.Atan(orthSize / dist) * Mathf.Rad2Deg * 2.0f;
		NearCamera.fieldOfView = FarCamera.fieldOfView = alpha;
	}
	#endregion // Method
}
