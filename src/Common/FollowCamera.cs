/*
 * Places a camera at a fixed pitch and yaw, Distance units back from a point, and eases it after a
 * followed transform. Init places it immediately. FollowTarget installs the per-frame step, which
 * an outside caller must drive through ManagedUpdate, since this component has no Update of its
 * own.
 */
using UnityEngine;

namespace Common
{
	public class FollowCamera : MonoBehaviour
	{
		#region Field

		[Header("Bind")]
		public Camera Camera;
		public Transform CameraTransform;
		
		[Header("RunTime Bind")]
		public GameObject Target;

		[Header("Property")]
		public Vector3 Offset;
		public float Distance;
		public Vector3 Rotation;
		public float Angle;

		public float IsometricAngle = 45.0f;
		
		public float CullDistance = 0.5f;

		public float SmoothTime = 0.1f;
		private Vector3 _destPos = Vector3.zero;

		public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		
		private Vector3 _velocity = Vector3.zero;

		private Transform _target;

		private delegate void UpdateFunc();

		private UpdateFunc _update;
		#endregion // Field

		float _lastAngle;
		#region Cache

		#endregion // Cache

		#region Property

		#endregion // Property

		#region Method

		private void Awake()
		{
		}

		/// <summary>
		/// The pitch is forced to IsometricAngle and the yaw comes from Angle. The camera is then
		/// moved back along its new forward axis, so with Distance 10 it ends 10 units from pos.
		/// </summary>
		public void Init(Vector3 pos)
		{
			Rotation.x = IsometricAngle;
			Camera.transform.rotation = Quaternion.Euler(Rotation + Vector3.up * Angle);
			Camera.transform.position = pos - Camera.transform.forward * Distance;
			Camera.transform.LookAt(pos);
		}

		/// <summary>
		/// Until this is called, ManagedUpdate does nothing. Offset is captured against this
		/// object's position at the moment of the call.
		/// </summary>
		public void FollowTarget(Transform obj, bool isTransform)
		{
			_target = obj;
			Target = obj.gameObject;
			Offset = obj.position - transform.position;
			_update = UpdateToTransform;
		}

		public void ManagedUpdate()
		{
			if(_update == null) {
				return;
			}

			_update();
		}

		private void SetCameraPosition(Vector3 pos)
		{
			// SmoothDamp starts from this object's position and carries _velocity between frames,
			// so with SmoothTime 0.1 the camera reaches the target roughly 0.1 seconds later.
			_destPos = Vector3.SmoothDamp(transform.position, pos - Camera.transform.forward * Distance, ref _velocity, SmoothTime);
			Rotation.x = IsometricAngle;
			Camera.transform.rotation = Quaternion.Euler(Rotation + Vector3.up * Angle);
			Camera.transform.position = _destPos;
			Camera.transform.LookAt(_destPos);
		}

		private void UpdateRotation()
		{
			if(!Angle.Equals(_lastAngle)) {
				if(360.0f < _lastAngle)
					_lastAngle -= 360.0f;

				// _lastAngle turns toward Angle at 90 degrees per second and is clamped once it
				// passes Angle. For example, from 0 toward 90 with a 0.5 second delta it reaches
				// 45, then 90.
				_lastAngle += 90.0f * TimeMgr.GetTimeDelta();
				if(Angle < _lastAngle) {
					_lastAngle = Angle;
				}
			}
		}

		private void UpdateToTransform()
		{
			if(_target == null)
				return;
			
			SetCameraPosition(_target.position);
		}

		#endregion // Method
	}
}
