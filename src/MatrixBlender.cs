/*
 * Blends the attached camera's projection matrix toward a target by interpolating all 16 elements.
 * BlendToMatrix stops any running blend and starts from the current matrix, so a new blend
 * continues from wherever the last one stopped. Start must have run first so _camera is set.
 */
using System.Collections;
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MatrixBlender : MonoBehaviour
{
    private Camera _camera;

    private void Start()
    {
        _camera = GetComponent<Camera>();
    }

    public static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
    {
        var res = new Matrix4x4();

        for (var i = 0; i < 16; i++)
        {
            // Mathf.Lerp clamps time to 0 to 1, so elements never overshoot.
            res[i] = Mathf.Lerp(from[i], to[i], time);
        }

        return res;
    }

    private IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration, Action onFinished = null)
    {
        float startTime = Time.time;

        while (Time.time - startTime < duration)
        {
            _camera.projectionMatrix = MatrixLerp(src, dest, (Time.time - startTime) / duration);
            yield return null;
        }

        // The loop exits before the fraction reaches 1, so this sets dest exactly. A zero duration
        // jumps straight to it.
        GetComponent<Camera>().projectionMatrix = dest;

        if (null != onFinished)
        {
            onFinished();
        }
    }

    public Coroutine BlendToMatrix(Matrix4x4 targetMatrix, float duration, Action onFinished = null)
    {
        StopAllCoroutines();
        return StartCoroutine(LerpFromTo(_camera.projectionMatrix, targetMatrix, duration, onFinished));
    }
}
