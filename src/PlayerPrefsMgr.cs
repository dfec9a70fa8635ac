/*
 * Wraps Unity PlayerPrefs so that each value is saved under a hashed key and encrypted together
 * with a hash of itself, and typed getters and setters convert to and from strings on top of that.
 * Reads go through GetSecurityValue, which returns an empty string when the key is missing, the
 * data is too short or the hash no longer matches. Each typed getter turns that empty string into
 * zero, false, null or the caller's default. Enum-based helpers treat every member name of T as a
 * key, and a separate group writes plain, unhashed entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerPrefsMgr
{
    #region 暗号化

    /// <summary>
    /// Stores the value followed by its hash; GetSecurityValue depends on this layout to split off
    /// the trailing HashLen characters and compare them.
    /// </summary>
    private static void SetSecurityValue(string key, string value)
    {
        // 値にハッシュ値を加えてから暗号に変換し保存
        string hashed_key = CryptMgr.MakeKeyHash(key);
        string encrypted_value = CryptMgr.Encrypt(value + CryptMgr.MakeHash(value));
        PlayerPrefs.SetString(hashed_key, encrypted_value);
    }
        private static string GetSecurityValue(string key)
    {
        // ハッシュ化を行ない取得
        string hashed_key = CryptMgr.MakeKeyHash(key);
        string encrypted_value = PlayerPrefs.GetString(hashed_key);

        // PlayerPrefs returns an empty string for a missing key, so a missing key is reported the
        // same way as tampered data.
        if (string.IsNullOrEmpty(encrypted_value))
        {
            return string.Empty;
        }

        // Decrypt
        string decrypted_value = CryptMgr.Decrypt(encrypted_value);

        // 長さのチェック
        if (CryptMgr.HashLen > decrypted_value.Length)
        {
            // Guards the Substring calls below, which would throw if the decrypted text were
            // shorter than the hash.
            return string.Empty;
        }

        string value = decrypted_value.Substring(0, decrypted_value.Length - CryptMgr.HashLen);                   // プレイヤーデータ（末尾64文字を除く文字列全て）
        string hash_value = decrypted_value.Substring(decrypted_value.Length - CryptMgr.HashLen);                // 整合性チェック用ハッシュ値（末尾64文字）

        // 改竄チェック
        string hash = CryptMgr.MakeHash(value);
        // Any mismatch discards the whole value rather than returning partial data, so callers
        // cannot tell tampering apart from a missing key.
        if (hash != hash_value)
        {
            value = string.Empty;
        }

        return value;
    }

    #endregion

    #region 削除

    public static bool HasKey(string key)
    {
        // Only finds entries written through the hashed setters; keys stored with SetPlainString
        // are not hashed and are checked with HasPlainKey.
        string hashed_key = CryptMgr.MakeKeyHash(key);
        return PlayerPrefs.HasKey(hashed_key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey( CryptMgr.MakeKeyHash( key ) );
    }

    public static void DeleteAll<T>()
    {
        // T is expected to be an enum; each member's name is the logical key, so this removes the
        // hashed entry for every member.
        var values = Enum.GetValues( typeof( T ) ) as T[];
        if( values != null )
        {
            for( int i = 0; i < values.Length; i++ )
            {
                DeleteKey( values[i].ToString() );
            }
        }
    }

    #endregion

    #region GetKeyValue
    public static Dictionary<string, string> GetKeyValue<T>()
    {
        var result = new Dictionary<string, string>();

        var values = Enum.GetValues(typeof(T)) as T[];
        if (values != null)
        {
            foreach (var value in values)
            {
                // Every member gets an entry; missing or rejected values appear as empty strings,
                // not as absent keys.
                result.Add(value.ToString(), GetSecurityValue(value.ToString()));
            }
        }
        return result;
    }
    #endregion

    #region 保存

    public static void Save()
    {
        // Flushes pending PlayerPrefs writes to storage; without this call, Unity writes them when
        // the application quits.
        UnityEngine.PlayerPrefs.Save();
    }

    #endregion

    #region Get

    public static bool GetBool(string key)
    {
        string value = GetSecurityValue( key );

        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        int temp = 0;
        if (!System.Int32.TryParse(value, out temp))
        {
            return false;
        }

        // Only a stored 1 reads as true; 0, any other integer, or unparsable data gives false,
        // matching the 1 or 0 written by SetBool.
        return (temp == 1) ? true : false;
    }

    /// <summary>
    /// Same as GetBool(key), except that missing, tampered or non-numeric data yields defaultValue
    /// instead of false; a stored 2 still reads as false.
    /// </summary>
    public static bool GetBool( string key, bool defaultValue )
    {
        string value = GetSecurityValue(key);

        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        int temp = 0;
        if (!System.Int32.TryParse(value, out temp))
        {
            return defaultValue;
        }

        return (temp == 1) ? true : false;
    }
    
    public static int GetInt(string key)
    {
        string value = GetSecurityValue( key );
        if( string.IsNullOrEmpty( value ) )
        {
            return 0;
        }

        int temp = 0;
        if( !System.Int32.TryParse( value, out temp ) )
        {
            return 0;
        }

        return temp;
    }

    public static int GetInt(string key, int defaultValue)
    {
        string value = GetSecurityValue(key);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        int temp = 0;
        if (!System.Int32.TryParse(value, out temp))
        {
            return defaultValue;
        }

        return temp;
    }

    public static long GetLong(string key)
    {
        string value = GetSecurityValue( key );
        if( string.IsNullOrEmpty( value ) )
        {
            return 0;
        }

        long temp = 0;
        if( !System.Int64.TryParse( value, out temp ) )
        {
            return 0;
        }

        return temp;
    }

    public static long GetLong( string key, long defaultValue )
    {
        string value = GetSecurityValue(key);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        long temp = 0;
        if (!System.Int64.TryParse(value, out temp))
        {
            return defaultValue;
        }

        return temp;
    }

    public static float GetFloat(string key)
    {
        string value = GetSecurityValue( key );
        if( string.IsNullOrEmpty( value ) )
        {
            return 0;
        }

        float temp = 0;
        if( !System.Single.TryParse( value, out temp ) )
        {
            return 0;
        }

        return temp;
    }

    public static float GetFloat(string key, float defaultValue)
    {
        string value = GetSecurityValue(key);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        float temp = 0;
        if (!System.Single.TryParse(value, out temp))
        {
            return defaultValue;
        }

        return temp;
    }

    public static string GetString(string key)
    {
        string value = GetSecurityValue( key );
        if( string.IsNullOrEmpty( value ) )
        {
            // A stored empty string cannot be told apart from a missing key here, so it reads back
            // as null.
            return null;
        }
        return value;
    }

    public static string GetString(string key, string defaultValue)
    {
        string value = GetSecurityValue(key);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        return value;
    }

    #endregion

    #region Set


    public static void SetBool(string key, bool value)
    {
        int temp = value ? 1 : 0;
        SetSecurityValue(key, temp.ToString());
    }

    public static void SetInt( string key, int value )
    {
        SetSecurityValue( key, value.ToString() );
    }

    public static void SetLong( string key, long value )
    {
        SetSecurityValue( key, value.ToString() );
    }

    public static void SetFloat( string key, float value )
    {
        // Written with the current culture's number format and read back by GetFloat through
        // Single.TryParse.
        SetSecurityValue( key, value.ToString() );
    }

    public static void SetString( string key, string value )
    {
        SetSecurityValue( key, value );
    }

    #endregion

    #region 暗号化なし
    /// <summary>
    /// Bypasses hashing and encryption, so the key is used as given and the value is stored
    /// readable and unchecked.
    /// </summary>
    public static void SetPlainString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetPlainValue(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static bool HasPlainKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    #endregion
}
