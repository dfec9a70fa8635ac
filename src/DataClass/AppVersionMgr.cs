/*
 * Holds the app version, build number and asset version and formats them for display.
 * SetCurrentVersion reads the AppVersion section of an ini file in streaming assets, then reads
 * AssetVersion.txt as JSON from the asset bundle path. It assigns all three fields only at the
 * end. SetAssetVersion refreshes just the asset version. Both are coroutines, so the fields keep
 * their previous values until they finish, and the asset version falls back to "0" when its file
 * is missing, fails or is empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Common;
using DataClass;
using UnityEngine;

public class AppVersionMgr
{
    public string AppVersion;

    public string BuildNo;

    public string AssetVersion;

    #region Public Method

    public string GetClientVersion()
    {
        return AppVersion + '.' + BuildNo;
    }

    public string GetVersionString()
    {
        StringBuilder result = new StringBuilder();
        result.Append("v");
        result.Append(GetClientVersion());
        result.Append("F");
        result.Append(" (");
        result.Append(AssetVersion);
        result.Append(")");

        return result.ToString();
    }

    public IEnumerator SetCurrentVersion()
    {
        WWW request = null;

        // Read client version from "AppVersion.ini" file.
        string rpath = Path.Combine(Application.streamingAssetsPath, "AppVersion.ini");
        // WWW is used rather than file IO so the path can also be read where streaming assets sit
        // inside the package, as on Android.
        request = new WWW(rpath);
        yield return request;

        // The text is parsed before the request is disposed, whether or not the read failed.
        var appVersion = new IniParser(request.text, true);

        request.Dispose();

        var version = appVersion.Get("AppVersion", "Version");
        var versionCode = appVersion.Get("AppVersion", "VersionCode");
        var buildNo = appVersion.Get("AppVersion", "BuildNo");

        // Read asset version from "AssetVersion.txt" file.
        var filePrefix = BRIVETIXUtil.GetFilePrefix();
        var fileName = BRIVETIXUtil.GetAssetBundlePath() + "AssetVersion.txt";
        
        request = new WWW(filePrefix + fileName);
        yield return request;

        var assetVersion = "0";
        if (request.error == null && !string.IsNullOrEmpty(request.text))
        {
            var data = request.text.JsonTo<AssetBundleVersionData>();
            assetVersion = data.Version.ToString();
        }
        else
        {
            assetVersion = "0";
        }
        request.Dispose();

        // Version and VersionCode are joined with a dot, so "1.2" and "10" give "1.2.10".
        AppVersion = string.Format("{0}.{1}", version, versionCode);
        BuildNo = buildNo;
        AssetVersion = assetVersion;
    }

    /// <summary>
    /// Shows the spinner text first, then uses the same AssetVersion.txt logic as
    /// SetCurrentVersion, with "0" for a failed or empty read.
    /// </summary>
    public IEnumerator SetAssetVersion()
    {
        Persistent.LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_SetAssetVersion"));

        // Read asset version from "AssetVersion.txt" file.
        var filePrefix = BRIVETIXUtil.GetFilePrefix();
        var fileName = BRIVETIXUtil.GetAssetBundlePath() + "AssetVersion.txt";
        var request = new WWW(filePrefix + fileName);
        yield return request;

        string assetVersion = "0";
        if (request.error == null && !string.IsNullOrEmpty(request.text))
        {
            var data = request.text.JsonTo<AssetBundleVersionData>();
            assetVersion = data.Version.ToString();
        }
        request.Dispose();

        AssetVersion = assetVersion;
    }
    #endregion
}

namespace DataClass
{
    /// <summary>
    /// JSON shape of AssetVersion.txt. AppVersionMgr reads only Version.
    /// </summary>
    [ClassSerialize]
    public class AssetBundleVersionData
    {
        public int Version { get; set; }

        public Hash128Data[] Hashs { get; set; }
    }
}
