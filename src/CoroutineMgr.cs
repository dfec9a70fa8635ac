/*
 * Runs a per-frame loop for a set time under scaled Time.deltaTime, reporting elapsed time and
 * calling a finish callback unless an exit condition ends it with forceExit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class CoroutineMgr
{
	#region Static

    /// <summary>
    /// 실시간으로 timeScale이 반영되어 실제 재생시간을 신경써야 하는 연출에 사용.
    /// </summary>
    public static IEnumerator While(float duration,
                                   Action<float> onWhile = null,
                                   Action onFinished = null,
                                   Func<bool> exitCondition = null,
                                   bool forceExit = false)
    {
        float elapsedTime = 0.0f;
        // A duration of exactly zero loops until exitCondition holds. Example: duration 1 with 0.5
        // second frames calls onWhile(0.5) and onWhile(1.0), then onFinished. A negative duration
        // calls onFinished at once.
        while (elapsedTime < duration || duration.Equals(0.0f))
        {
            if (exitCondition != null && exitCondition())
            {
                if (forceExit)
                    yield break;
                break;
            }

            elapsedTime += Time.deltaTime;

            if (onWhile != null) {
                onWhile(elapsedTime);
            }

            yield return null;
        }

        if (onFinished != null) {
            onFinished();
        }
    }
    #endregion // Static
}
