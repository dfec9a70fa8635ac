/*
 * Plays box sounds from two callbacks: the shake sound while rattling, and on finishing it invokes
 * OnFinish and then plays the smash sound.
 */
using System;

using UnityEngine;

public class GachaBox : MonoBehaviour
{
    public Int32 GachaBoxKey;
	public Action OnFinish;

	public void OnFinishRattling ()
	{
		OnFinish ();
        Persistent.SoundMgr.Play2D(SmashSoundPath);
    }

	public void OnRattiling ()
	{

        Persistent.SoundMgr.Play2D(ShakeSoundPath);
    }

    private const String SmashSoundPath = "FX_SmashVoxel";
    private const String ShakeSoundPath = "FX_ShakeBox";
}
