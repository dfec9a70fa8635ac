/*
 * Plays the sound named by SoundKey as a 2D sound when PlayOneShot is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SoundPlayer : MonoBehaviour
{
    public string SoundKey;

    public void PlayOneShot()
    {
        Persistent.SoundMgr.Play2D(SoundKey);
    }
}
