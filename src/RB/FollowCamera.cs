/*
 * Drives a following camera. The camera is pitched by IsometricAngle and turned by Angle about
 * world up, and it sits Distance back along its own forward axis from a focus point. FollowTarget
 * stores the object and picks one of two per-frame update routines into _update, and ManagedUpdate
 * runs that routine when called by its owner. One routine follows the object's transform. The
 * other interpolates along the object's current move step using the movement timer and MoveCurve.
 * SetCameraPosition then smooth-damps toward the result. CullingObject box-casts ahead of the
 * camera and switches off the renderers of hit objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace RB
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
        public float IsometricAngle = 45.000f;
        public Vector3 Offset;
        /// <summary>
        /// How far the camera sits back from the focus point along its forward axis.
        /// </summary>
        public float Distance;
        /// <summary>
        /// Used both as the box half-depth and as the cast length in CullingObject.
        /// </summary>
        public float CullDistance = 0.5f;

        public float SmoothTime = 0.100f;

        public Vector3 Rotation;
        /// <summary>
        /// Yaw in degrees, added to Rotation about the world up axis.
        /// </summary>
        public float Angle;

        public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        private Vector3 _destPos = Vector3.zero;
        /// <summary>
        /// Damping state that SmoothDamp carries between frames; resetting it each frame would make
        /// the motion jump.
        /// </summary>
        private Vector3 _velocity = Vector3.zero;

        private RabbitObject _target = null;

        private delegate void UpdateFunc();
        /// <summary>
        /// Stays null until FollowTarget is called, and ManagedUpdate does nothing while it is
        /// null.
        /// </summary>
        private UpdateFunc _update;

        private float _lastAngle = 0;

        #endregion Field
        #region Method
        private void Awake()
        {
        }

        public void Init(Vector3 pos)
        {
            // Example: pitch 45, Angle 0 and Distance 10 place the camera 10 units back along a
            // forward axis tilted 45 degrees down, aimed at pos.
            Rotation.x = IsometricAngle;

            Camera.transform.rotation = Quaternion.Euler(Rotation + (Vector3.up * Angle));
            Camera.transform.position = pos - Camera.transform.forward * Distance;
            Camera.transform.LookAt(pos);
        }

        public void FollowTarget(RabbitObject obj, bool isTransform)
        {
            _target = obj;

            Target = obj.GameObject;
            Offset = obj.Coordinate - transform.position;

            if (isTransform)
            {
                _update = UpdateToTransform;
            }
            else
            {
                _update = UpdateCamera;
            }
        }

        public void CullingObject()
        {
            // The box half extents are orthographicSize in x and y and CullDistance in depth, and
            // the box is swept CullDistance along the camera's forward axis; renderers are only
            // switched off here.
            RaycastHit[] CullingObjects = Physics.BoxCastAll(
                                                Camera.transform.position,
                                                new Vector3(Camera.orthographicSize, Camera.orthographicSize, CullDistance),
                                                Camera.transform.forward,
                                                Camera.transform.rotation,
                                                CullDistance
                                                );

            for (int i = 0; i < CullingObjects.Length; ++i)
            {
                GameObject HitObject = CullingObjects[i].collider.gameObject;
                RabbitObject RbObject = HitObject.GetComponent<RabbitObject>();

                // Hits without a RabbitObject component are skipped.
                if (RbObject)
                {
                    RbObject.Renderer.enabled = false;
                }
            }
        }

        public void ManagedUpdate()
        {
            if (_update != null)
            {
                _update();
            }
        }

        private void SetCameraPosition(Vector3 pos)
        {
            // Damps from this component's transform position toward the point Distance back from
            // pos along the camera's forward axis.
            _destPos = Vector3.SmoothDamp(transform.position, pos - (Camera.transform.forward * Distance), ref _velocity, SmoothTime);

            Rotation.x = IsometricAngle;

            Camera.transform.rotation = Quaternion.Euler(Rotation + (Vector3.up * Angle));
            Camera.transform.position = _destPos;
            Camera.transform.LookAt(_destPos);
        }

        private void UpdateRotation()
        {
            // Eases _lastAngle toward Angle at 90 degrees per second and clamps it on overshoot.
            // Example: from 0 toward 90 with a 0.5 s delta it reaches 45, then 90. The comparison
            // is exact float equality, and values above 360 wrap by 360 before stepping.
            if (!Angle.Equals(_lastAngle))
            {
                if (360 < _lastAngle)
                {
                    _lastAngle -= 360;
                }

                _lastAngle += 90 * TimeMgr.GetTimeDelta();
                if (Angle < _lastAngle)
                {
                    _lastAngle = Angle;
                }
            }
        }

        private Vector3 FollowTarget(RabbitObject obj)
        {
            CMovement Movement = obj.GetComponent<CMovement>("Move");

            Vector3 StartPosition = obj.PrevPosition;
            Vector3 EndPosition = obj.GetTargetPosition();

            // Progress is MoveTimer divided by GetMoveTimeRatio, shaped by MoveCurve; with the
            // default ease curve, timer 0.25 and ratio 0.5 give 0.5, the step's midpoint.
            return Vector3.Lerp(StartPosition, EndPosition, MoveCurve.Evaluate(Movement.MoveTimer / obj.GetMoveTimeRatio()));
        }

        private void UpdateCamera()
        {
            if (_target == null)
            {
                return;
            }

            RabbitObject RbObject = _target.GetMovingObject();

            if (RbObject != null)
            {
                // Only when the moving object is the target itself is the step interpolated;
                // otherwise the target's coordinate is used directly.
                if (RbObject == _target)
                {
                    Vector3 Result = FollowTarget(RbObject);

                    SetCameraPosition(Result);
                }
                else
                {
                    SetCameraPosition(_target.Coordinate);
                }
            }
            else
            {
                SetCameraPosition(_target.Coordinate);
            }
        }

        private void UpdateToTransform()
        {
            if (_target == null)
            {
                return;
            }

            SetCameraPosition(_target.Transform.position);
        }
        #endregion Method
    }
}
