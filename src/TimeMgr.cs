using UnityEngine;

/// <summary>
/// The game clock: the frame's delta in seconds, and 0 while the game is paused so that timers
/// driven by it stand still.
/// </summary>
public static class TimeMgr
{
    public static float GetTimeDelta()
    {
        if (GameMgr.IsPaused())
        {
            return 0f;
        }

        return Time.deltaTime;
    }
}
