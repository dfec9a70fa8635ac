/*
 * Each frame, eases this object so that Target moves toward the centre of the main camera's view.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
	#region Field

	public Transform Target;
	public float DampTime = 0.15f;
	
	private Vector3 _velocity = Vector3.zero;
	
	
	#endregion // Field

	#region Method

	// Update is called once per frame
	void Update ()
	{
		if (Target)
		{
			Vector3 point = Camera.main.WorldToViewportPoint(Target.position);
			// This is how far the target sits from the point the main camera sees at the centre of
			// its view, at the target's depth. That offset is applied to this object's transform.
			Vector3 delta = Target.position - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref _velocity, DampTime);
		}
	}

	#endregion // Method
}
