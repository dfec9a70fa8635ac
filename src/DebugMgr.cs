using UnityEngine;

/// <summary>
/// Holds the debug overlay roots (hidden at start by Persistent) and describes the device for
/// crash reports.
/// </summary>
public class DebugMgr : MonoBehaviour
{
    public GameObject DebugRoot;
    public GameObject InfoTextRoot;

    public string GetDeviceInfo()
    {
        return string.Format("Platform: {0}\nLanguage: {1}\nScreen: {2}x{3}",
            Application.platform, Application.systemLanguage, Screen.width, Screen.height);
    }
}
