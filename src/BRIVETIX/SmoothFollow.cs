using UnityEngine;

namespace BRIVETIX
{
	public class SmoothFollow : MonoBehaviour {
		#region Field

		[SerializeField]
		public Transform Target;
		
		[SerializeField]
		private float _rotationDamping;
		
		[SerializeField]
		private float _heightDamping;
		
		[SerializeField]
		public float Distance = 10.0f;
		
		[SerializeField]
		private float _height = 5.0f;
		
		#endregion // Field

		// Use this for initialization
		void Start() {
			
		}

		void LateUpdate () {
			// Early out if we don't have a target
			if (!Target)
				return;
			
			// Calculate the current rotation angles
			float wantedRotationAngle = Target.eulerAngles.y;
			float wantedHeight = Target.position.y + _height;
			
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, _rotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, _heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = Target.position;
			// Places the camera Distance behind the target along the damped yaw only, ignoring the
			// target's pitch and roll.
			transform.position -= currentRotation * Vector3.forward * Distance;
			
			// Set the height of the camera
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
			
			// Always look at the target
			transform.LookAt(Target);
		}
	}
}
