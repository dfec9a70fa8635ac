using System;

using UnityEngine;

public class GachaBox : MonoBehaviour
{
    public Int32 GachaBoxKey;
	public Action OnFinish;

	public void OnFinishRattling ()
	{
		// Throws if OnFinish was never assigned. The callback runs before the smash sound.
		OnFinish ();
        Persistent.SoundMgr.Play2D(SoundPath);
    }

	public void OnRattiling ()
	{

        Persistent.SoundMgr.Play2D(SoundPath1);
    }

    private const String SoundPath = "FX_SmashVoxel";
    private const String SoundPath1 = "FX_ShakeBox";
}
