/*
 * Caches loaded prefabs, textures and audio clips in static dictionaries so repeated loads reuse
 * one asset. Prefab loads always return a new instance of the cached prefab, while texture and
 * audio loads return the cached asset itself. A sound key is resolved through sound data tables
 * into a folder chosen by sound type plus a resource name. Entries are added only after a
 * successful load. ClearCache empties all three caches and unloads unused assets; UnloadAsset
 * removes a single key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataClass;

/// <summary>
/// 리소스 관리자
/// </summary>
public static class ResourceMgr
{
    /// <summary>
    /// Keyed by the full Resources path passed to LoadPrefab.
    /// </summary>
    private static readonly Dictionary<string, GameObject> _gameObjects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by the Resources path, or by the bare asset name for bundle loads; both kinds of key
    /// share this one dictionary.
    /// </summary>
    private static readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Keyed by file name without folder, so clips with the same name in the BGM, FX and UI folders
    /// share one entry, and the first one loaded is returned.
    /// </summary>
    private static readonly Dictionary<string, AudioClip> _audioClips = new Dictionary<string, AudioClip>();

    public enum ResourceType
    {
        Prefab,
        Texture,
        AudioClip,
    }

    /// 소리리소스 폴더 위치
    public const string BgmPath = "Sound/BGM/";
    public const string FxPath = "Sound/FX/";
    public const string UIPath = "Sound/UI/";

    /// <summary>
    /// Looks only in the dictionary for the given type; a key held in another cache returns false.
    /// </summary>
    public static bool IsCached(ResourceType type, string key)
    {
        switch (type)
        {
            case ResourceType.Prefab:
                if (_gameObjects.ContainsKey(key))
                    return true;
                break;
            case ResourceType.Texture:
                if (_textures.ContainsKey(key))
                    return true;
                break;
            case ResourceType.AudioClip:
                if (_audioClips.ContainsKey(key))
                    return true;
                break;
        }

        return false;
    }

    public static void ClearCache()
    {
        _gameObjects.Clear();
        _textures.Clear();
        _audioClips.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Checks the prefab, texture and audio caches in that order and removes only the first match.
    /// </summary>
    public static void UnloadAsset(string key)
    {
        if (_gameObjects.ContainsKey(key))
        {
            // A prefab cannot be unloaded on its own: once uncached, UnloadUnusedAssets frees it.
            _gameObjects.Remove(key);
            Resources.UnloadUnusedAssets();
        }
        else if (_textures.ContainsKey(key))
        {
            Resources.UnloadAsset(_textures[key]);
            _textures.Remove(key);
        }
        else if (_audioClips.ContainsKey(key))
        {
            Resources.UnloadAsset(_audioClips[key]);
            _audioClips.Remove(key);
        }
    }

    #region 프리팹 로드 함수 모음

    public static GameObject LoadPrefab(string fileNameWithPath, Transform parent = null, bool worldPositionStays = false)
    {
        GameObject go = null;

        if (_gameObjects.ContainsKey(fileNameWithPath))
        {
            // The cached prefab is the source of a fresh instance on every call; the caller owns
            // that instance.
            go = Object.Instantiate(_gameObjects[fileNameWithPath], parent, worldPositionStays);
        }
        else
        {
            // An asset that is missing or is not a GameObject yields null, and nothing is cached,
            // so the next call tries again.
            Object prefab = Resources.Load(fileNameWithPath) as GameObject;

            if (prefab != null)
            {
                go = Object.Instantiate(prefab, parent, worldPositionStays) as GameObject;

                // The prefab is cached rather than the instance, so later calls clone the
                // original.
                if (go)
                    _gameObjects.Add(fileNameWithPath, (GameObject)prefab);
            }
        }

        return go;
    }

    /// <summary>
    /// 리소스 비동기 로드
    /// 프리팹 불러옴
    /// </summary>
    /// <param name="fileNameWithPath">파일명</param>
    public static IEnumerator LoadPrefabAsync(string fileNameWithPath, System.Action<GameObject> onLoadComplete)
    {
        GameObject obj = null;

        if (_gameObjects.ContainsKey(fileNameWithPath))
        {
            // Instances are created without a parent, unlike LoadPrefab.
            obj = Object.Instantiate(_gameObjects[fileNameWithPath]);
        }
        else
        {
            ResourceRequest op = Resources.LoadAsync<GameObject>(fileNameWithPath);

            // Polls once per frame until the request completes.
            while (op.isDone == false)
            {
                yield return null;
            }

            Object prefab = op.asset as GameObject;

            if (prefab != null)
            {
                obj = (GameObject)Object.Instantiate(prefab);

                // Set rather than added: an overlapping load of the same path may have cached it.
                if (obj)
                    _gameObjects[fileNameWithPath] = (GameObject)prefab;
            }
        }

        // The callback is called directly, even with a null result, so it must not be null.
        onLoadComplete(obj);
    }

    #endregion

    #region Texture 로드 함수 모음

    /// <summary>
    /// 리소스 로드
    /// Texture2D 불러옴
    /// </summary>
    /// <param name="fileNameWithPath">파일명</param>
    public static Texture2D LoadTexture2D(string fileNameWithPath, bool useCaching = true)
    {
        Texture2D texture = null;

        // With useCaching false, the cache is neither read nor written, and each call goes to
        // Resources.Load.
        if (useCaching)
        {
            if (_textures.ContainsKey(fileNameWithPath))
            {
                texture = _textures[fileNameWithPath];
            }
            else
            {
                texture = LoadTextureInternal(fileNameWithPath);

                // A failed load is not cached, so it is retried on the next call.
                if (texture != null)
                    _textures.Add(fileNameWithPath, texture);
            }
        }
        else
        {
            texture = LoadTextureInternal(fileNameWithPath);
        }

        return texture;
    }

    /// <summary>
    /// 리소스 비동기 로드
    /// Texture2D 불러옴
    /// </summary>
    /// <param name="fileNameWithPath">파일명</param>
    public static IEnumerator LoadTexture2DAsync(string fileNameWithPath, System.Action<Texture2D> onLoadComplete, bool useCaching = true)
    {
        Texture2D texture = null;

        if (useCaching)
        {
            if (_textures.ContainsKey(fileNameWithPath))
            {
                texture = _textures[fileNameWithPath];
            }
            else
            {
                ResourceRequest op = Resources.LoadAsync<Texture2D>(fileNameWithPath);

                // Suspends the coroutine until the request completes.
                yield return op;

                if (op != null)
                {
                    texture = op.asset as Texture2D;

                    // Set rather than added: an overlapping load of the same path may have cached it.
                    if (texture != null)
                        _textures[fileNameWithPath] = texture;
                }
            }
        }
        else
        {
            ResourceRequest op = Resources.LoadAsync<Texture2D>(fileNameWithPath);

            yield return op;

            if (op != null)
            {
                texture = op.asset as Texture2D;
            }
        }

        // Receives null when the texture was not found.
        onLoadComplete(texture);
    }

    private static Texture2D LoadTextureInternal(string fileNameWithPath)
    {
        return Resources.Load(fileNameWithPath) as Texture2D;
    }

    #endregion

    #region AssetBundle 로드

    /// <summary>
    /// 리소스 비동기 로드
    /// Texture2D 불러옴
    /// </summary>
    /// <param name="assetBundleName">번들이름</param>
    /// <param name="assetName">에셋 이름</param>
    public static IEnumerator LoadTexture2DAssetBundle(string assetBundleName, string assetName, System.Action<Texture2D> onLoadComplete)
    {
        Texture2D texture = null;

        // Looks up the bare asset name, ignoring the bundle name, in the same dictionary as
        // path-keyed textures.
        if (_textures.ContainsKey(assetName))
            texture = _textures[assetName];
        else
        {
            AssetBundleMgr.LoadAssetOperation op = AssetBundleMgr.LoadAssetAsync(assetBundleName, assetName, typeof(Texture2D));
            // Suspends the coroutine on the bundle load operation.
            yield return op;

            if (op != null)
            {
                texture = op.GetAsset<Texture2D>();

                // Set rather than added: an overlapping load of the same asset may have cached it.
                if (texture != null)
                    _textures[assetName] = texture;
            }
        }

        onLoadComplete(texture);
    }

    #endregion

    #region 오디오 클립 불러오기

    public static AudioClip LoadAudio(string soundKey)
    {
        SoundData soundData = default;

        // The common sound table is consulted first, and only when Persistent.Instance exists; the
        // game's own table is the fallback.
        if (Persistent.Instance && Persistent.CommonSoundDataMgr.IsExist(soundKey))
            soundData = Persistent.CommonSoundDataMgr.GetData(soundKey);

        // An ID of 0 is treated as not found.
        if (soundData.ID == 0)
        {
            soundData = GameMgr.DataMgr.SoundDataMgr.GetData(soundKey);

            // Returns null when neither table knows the key.
            if (soundData.ID == 0)
                return null;
        }


        string filePath = string.Empty;
        // A type not listed here leaves filePath empty, so the resource name is loaded from the
        // Resources root.
        switch (soundData.Type)
        {
            case SoundType.FX: filePath = FxPath; break;
            case SoundType.UI: filePath = UIPath; break;
            case SoundType.BGM: filePath = BgmPath; break;
        }

        return LoadAudioInternal(filePath, soundData.ResourceName);
    }

    private static AudioClip LoadAudioInternal(string path, string fileName)
    {
        // The cache is checked by file name before the path is considered.
        if (_audioClips.ContainsKey(fileName))
        {
            return _audioClips[fileName];
        }

        AudioClip audioClip = Resources.Load<AudioClip>(path + fileName);

        if (audioClip == null)
            return null;

        _audioClips.Add(fileName, audioClip);

        return audioClip;
    }

    /// <summary>
    /// 리소스 비동기 로드
    /// AudioClip 불러옴
    /// </summary>
    /// <param name="path">경로</param>
    /// <param name="fileName">파일네임</param>
    public static IEnumerator LoadAudioClipAsync(string path, string fileName, System.Action<AudioClip> onLoadComplete)
    {
        // On a cache hit the callback runs before the first yield.
        if (_audioClips.ContainsKey(fileName))
        {
            onLoadComplete?.Invoke(_audioClips[fileName]);
        }
        else
        {
            ResourceRequest op = Resources.LoadAsync<AudioClip>(path + fileName);

            while (op.isDone == false)
                yield return null;

            AudioClip audioClip = op.asset as AudioClip;
            // On a failed load the coroutine ends without invoking the callback.
            if (audioClip == null)
                yield break;

            // Set rather than added: an overlapping load of the same name may have cached it.
            _audioClips[fileName] = audioClip;

            onLoadComplete?.Invoke(_audioClips[fileName]);
        }
    }

    /// <summary>
    /// 이미 로드된 리소스를 가져옴
    /// </summary>
    public static Object GetCachedResource(ResourceType type, string key)
    {
        // Returns an untyped Object, so callers cast; a prefab entry is the original prefab, not
        // an instance.
        if (IsCached(type, key) == false)
            return null;

        switch (type)
        {
            case ResourceType.Prefab:
                if (_gameObjects.ContainsKey(key))
                    return _gameObjects[key];
                break;
            case ResourceType.Texture:
                if (_textures.ContainsKey(key))
                    return _textures[key];
                break;
            case ResourceType.AudioClip:
                if (_audioClips.ContainsKey(key))
                    return _audioClips[key];
                break;
        }

        return null;
    }

    #endregion

    #region 재질 로드

    public static Material LoadMaterial(string fileNameWithPath)
    {
        // Materials are not cached; every call goes through Resources.Load and returns null if the
        // asset is not a Material.
        return Resources.Load(fileNameWithPath) as Material;
    }

    #endregion
}
