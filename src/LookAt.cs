/*
 * Turns this object to face Target every frame, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class LookAt : MonoBehaviour
{
	#region Field
	
	public Transform Target;
	
	#endregion // Field

	void Update()
	{
		transform.LookAt(Target.position, Vector3.up);
	}

}
