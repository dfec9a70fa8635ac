/*
 * Each time it is enabled, jitters the main camera for Duration seconds and then restores its
 * starting position.
 */
using UnityEngine;
using System.Collections;

public class ShakeCamera : MonoBehaviour
{
	public float Duration = 0.5f;
	public float Magnitude = 0.1f;
	
	public void OnEnable()
	{
		StartCoroutine(Shake());
	}

	private IEnumerator Shake()
	{
		float elapsed = 0.0f;
	
		Vector3 originalCamPos = Camera.main.transform.position;
		
		while(elapsed < Duration) {
			elapsed += Time.deltaTime;          
			
			float percentComplete = elapsed / Duration;         
			// The damper stays at 1 for the first 75 percent of Duration and then falls linearly
			// to 0. For example, at 87.5 percent it is 4 × 0.875 − 3 = 0.5 subtracted from 1,
			// which is 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= Magnitude * damper;
			y *= Magnitude * damper;
			
			// x and y are set to the random values themselves, not added to the starting position.
			// z is kept.
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			
			yield return null;
		}
		
		Camera.main.transform.position = originalCamPos;
	}

}
