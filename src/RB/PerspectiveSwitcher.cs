using System;
using UnityEngine;

namespace RB
{
    /// <summary>
    /// Turns the camera from the perspective intro view to the orthographic play view by blending its
    /// projection matrix with the MatrixBlender beside it. Init captures both projections and starts
    /// in perspective; Switch blends to orthographic, hands the projection back to the camera and
    /// calls onFinish (which sets the camera orthographic).
    /// </summary>
    [RequireComponent(typeof(Camera))]
    [RequireComponent(typeof(MatrixBlender))]
    public class PerspectiveSwitcher : MonoBehaviour
    {
        private const float BlendSeconds = 1f;

        private Camera _camera;
        private MatrixBlender _blender;
        private Matrix4x4 _perspective;
        private Matrix4x4 _orthographic;

        public void Init()
        {
            _camera = GetComponent<Camera>();
            _blender = GetComponent<MatrixBlender>();

            float aspect = _camera.aspect;
            float size = _camera.orthographicSize;
            _perspective = Matrix4x4.Perspective(_camera.fieldOfView, aspect, _camera.nearClipPlane, _camera.farClipPlane);
            _orthographic = Matrix4x4.Ortho(-size * aspect, size * aspect, -size, size, _camera.nearClipPlane, _camera.farClipPlane);

            _camera.projectionMatrix = _perspective;
        }

        public void Switch(Action onFinish)
        {
            _blender.BlendToMatrix(_orthographic, BlendSeconds, () =>
            {
                _camera.ResetProjectionMatrix();
                if (onFinish != null)
                {
                    onFinish();
                }
            });
        }
    }
}
