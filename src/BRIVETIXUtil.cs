/*
 * Stateless helpers used across the client. Platform-dependent paths build on GetPlatformName,
 * which reads the platform from Persistent.Instance. File helpers wrap System.IO. Numeric helpers
 * cover inclusive random ranges, float comparison and half-away-from-zero rounding. The rest read
 * colour data and animator clip lengths, and set layers or tags down a hierarchy.
 */
using System;
using System.IO;
using UnityEngine;

public static class BRIVETIXUtil
{
    private const string Android = "Android";
    private const string iOS = "iOS";

    public static string GetPlatformName()
    {
        return GetPlatformName(Persistent.Instance.RuntimePlatform);
    }

    private static string GetPlatformName(RuntimePlatform target)
    {
        switch (target)
        {
            case RuntimePlatform.Android:
                return Android;

            case RuntimePlatform.IPhonePlayer:
                return iOS;

            default:
                // Other platforms get "Unknown", which then also names the asset bundle folder.
                return "Unknown";
        }
    }

    public static string GetFilePrefix()
    {
        return "file://";
    }

    public static void SaveFile(string path, string fileName, byte[] bytes)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // The two parts are joined with no separator, so path must end with '/', as
        // GetAssetBundlePath does.
        File.WriteAllBytes(path + fileName, bytes);
    }

    public static string LoadString(string fileNameWithPath)
    {
        if (false == File.Exists(fileNameWithPath))
        {
            // A missing file gives null, not an empty string.
            return null;
        }

        return File.ReadAllText(fileNameWithPath);
    }

    public static bool IsExistFile(string fileNameWithPath)
    {
        var fileInfo = new FileInfo(fileNameWithPath);
        return fileInfo.Exists;
    }

    public static string GetAssetBundlePath()
    {
        return Application.persistentDataPath + "/" + GetPlatformName() + "/";
    }

    public static string GetRawAssetBundlePath()
    {
        return Application.dataPath + "/AssetBundles/";
    }

    public static int RandomRange(int min, int max)
    {
        // The int overload of Random.Range excludes max, so incrementing it makes max inclusive:
        // (1,6) returns 1 to 6.
        ++max;
        return UnityEngine.Random.Range(min, max);
    }

    public static bool IsEqual(float a, float b)
    {
        // Equal within a millionth of the larger value (as Mathf.Approximately), so rounding error
        // after ordinary arithmetic still counts as equal.
        return Mathf.Abs(a - b) <= Mathf.Max(1e-06f * Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)), Mathf.Epsilon * 8);
    }

    public static int FastAbs(int i)
    {
        // i >> 31 is 0 for non-negative and -1 for negative values. For -5, (-5 ^ -1) is 4, and 4
        // - (-1) is 5. int.MinValue comes back unchanged.
        return (i ^ (i >> 31)) - (i >> 31);
    }

    public static float PerMil(int value)
    {
        // For example, 1500 becomes 1.5.
        return value * 0.001f;
    }

    public static float PerMil(long value)
    {
        return value * 0.001f;
    }

    public static int MathRounder(double value)
    {
        // The cast truncates toward zero, so offsetting by 0.5 rounds halves away from zero. 2.5
        // gives 3, -2.5 gives -3, and -2.4 gives -2.
        if (value < 0.0)
        {
            return (int) (value - 0.5);
        }

        return (int) (value + 0.5);
    }

    public static string GetTimeString(TimeSpan timeSpan)
    {
        // Only minutes, seconds and truncated hundredths are shown; hours and days are dropped. 1h
        // 2m 3.456s gives "02:03.45". A negative span throws in the DateTime constructor.
        DateTime timeDate = new DateTime(timeSpan.Ticks);
        return timeDate.ToString("mm:ss.ff");
    }

    public static Color GetColor(ColorKey colorKey)
    {
        DataClass.ColorData colorData = GameMgr.DataMgr.ColorDataMgr.GetData(colorKey);
        // Components stored as 0 to 255 are scaled to 0 to 1, so 255 becomes 1.0.
        return new Color(colorData.R / 255.0f, colorData.G / 255.0f, colorData.B / 255.0f, colorData.A / 255.0f);
    }

    public static float GetCurrentAnimClipLength(Animator animator)
    {
        if (null != animator)
        {
            // Only layer 0 is read. With no animator or no playing clip, the result is 0.
            var animClipInfo = animator.GetCurrentAnimatorClipInfo(0);

            if (null != animClipInfo &&
                0 < animClipInfo.Length)
            {
                return animClipInfo[0].clip.length;
            }
        }

        return 0.0f;
    }

    public static void ChangeLayer(GameObject obj, int layer, bool isRecursively)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = layer;

        if (isRecursively)
        {
            // Each descendant is visited once through the recursion.
            foreach (Transform child in obj.transform)
            {
                ChangeLayer(child.gameObject, layer, true);
            }
        }
    }

    public static void ChangeTag(Transform obj, string tag)
    {
        foreach (Transform child in obj)
        {
            child.gameObject.tag = tag;
            ChangeTag(child, tag);
        }

        obj.gameObject.tag = tag;
    }
}
