using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public static class CryptHelper
{
#if UNITY_EDITOR
#pragma warning disable 0414
#endif

    private static byte[] SignatureHash = Encoding.UTF8.GetBytes("63c6bc5ec497053d4a7c6939699bbd604bba6b719f128c262193a8078231be5d");

    private static byte[] SBoxPartialHash = Encoding.UTF8.GetBytes("3e004fb387edd18c0bae52346885c86fdaed95a1ba6907b61701804e31c3c31c");

    private static string _signature;

    private const int HashLen = 64;
    private const int KeyLen = 16;
    private const int SBoxLen = 256;

    public static bool Init()
    {
        bool result = false;

        try
        {
            TextAsset textAsset = Resources.Load("SBoxData", typeof(TextAsset)) as TextAsset;
            TextAsset textAsset2 = Resources.Load("Signature", typeof(TextAsset)) as TextAsset;

            _signature = textAsset2.ToString();

            byte[] keyData = LoadKeyData(SignatureHash);
            byte[] key;

            if (keyData != null)
            {
                key = GetKey(textAsset.ToString(), keyData);
            }
            else
            {
                key = GetKey(textAsset.ToString());
            }

            if (true == CryptMgr.Init(key))
            {
                if (true == CheckKey())
                {
                    if (null == keyData)
                    {
                        SaveKeyData(SignatureHash, GetKeyData(textAsset.ToString()));
                    }

                    result = true;
                }
                else
                {
                    if (true == UpdateKey(textAsset.ToString()))
                    {
                        SaveKeyData(SignatureHash, GetKeyData(textAsset.ToString()));

                        result = true;
                    }
                    else
                    {
                        CryptMgr.Exit();
                    }
                }
            }
        }
        catch (Exception)
        {
            CryptMgr.Exit();
        }

        _signature = null;

        return result;
    }

    public static bool UpdateKey(string newKeyBox)
    {
        bool result = false;

        try
        {
            if (false == LoadUpdateData())
            {
                return false;
            }

            byte[] key = GetKey(newKeyBox);

            if (false == CryptMgr.Init(key))
            {
                return false;
            }

            if (true == CheckKey())
            {
                ClearUpdateData();
                SaveUpdateData();

                result = true;
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    private static void SaveUpdateData()
    {
    }

    private static bool LoadUpdateData()
    {
        return true;
    }

    private static void ClearUpdateData()
    {
    }

    public static bool CheckKey()
    {
        bool result = false;

        try
        {
            string s = CryptMgr.Decrypt(_signature);

            if (0 == string.Compare(Encoding.UTF8.GetString(SignatureHash), CryptMgr.MakeHash(s), StringComparison.CurrentCulture))
            {
                result = true;
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    private static byte[] GetKey(string keyBox)
    {
        return GetKeyFromKeyBox(Convert.FromBase64String(keyBox));
    }

    private static byte[] GetKey(string keyBox, byte[] keyData)
    {
        return GetKeyFromKeyBox(Convert.FromBase64String(keyBox), keyData);
    }

    private static byte[] GetKeyData(string keyBox)
    {
        return GetKeyDataFromKeyBox(Convert.FromBase64String(keyBox));
    }

    private static byte[] GetKeyFromKeyBox(byte[] keyBox)
    {
        return GetKeyFromKeyBox(keyBox, null);
    }

    private static byte[] GetKeyFromKeyBox(byte[] keyBox, byte[] newKeyData)
    {
        byte[] sBox = new byte[SBoxLen];
        byte[] keyData = new byte[HashLen];
        byte[] key = new byte[KeyLen];

        if (false == CheckKeyBox(keyBox))
        {
            return null;
        }

        Buffer.BlockCopy(keyBox, 0, sBox, 0, sBox.Length);

        if (null != newKeyData)
        {
            if (keyData.Length == newKeyData.Length)
            {
                Buffer.BlockCopy(newKeyData, 0, keyData, 0, keyData.Length);
            }
            else
            {
                return null;
            }
        }
        else
        {
            Buffer.BlockCopy(keyBox, keyBox.Length - keyData.Length, keyData, 0, keyData.Length);
        }

        int mid = sBox.Length >> 1;

        for (int i = 0; i < key.Length; ++i)
        {
            mid = ((mid + i + keyData[i + KeyLen]) & (sBox.Length - 1));
            key[i] = sBox[mid];
        }

        return key;
    }

    private static bool CheckKeyBox(byte[] keyBox)
    {
        if (SBoxPartialHash.Length >= keyBox.Length)
        {
            return false;
        }

        byte[] partial = new byte[HashLen];

        Buffer.BlockCopy(keyBox, 0, partial, 0, partial.Length);

        if (0 != string.Compare(Encoding.UTF8.GetString(SBoxPartialHash), CryptMgr.MakeHash(BitConverter.ToString(partial))))
        {
            return false;
        }

        return true;
    }

    private static byte[] GetKeyDataFromKeyBox(byte[] keyBox)
    {
        byte[] keyData = new byte[HashLen];

        if (HashLen >= keyBox.Length)
        {
            return null;
        }

        Buffer.BlockCopy(keyBox, keyBox.Length - keyData.Length, keyData, 0, keyData.Length);

        return keyData;
    }

    private static void SaveKeyData(byte[] key, byte[] value)
    {
        string hash = CryptMgr.MakeHash(Convert.ToBase64String(key));
        byte[] encrypted = CryptMgr.EncodeBlockChain(value, 0);
        string encoded = Convert.ToBase64String(encrypted);

        PlayerPrefsMgr.SetPlainString(hash, encoded);
    }

    private static byte[] LoadKeyData(byte[] key)
    {
        string hash = CryptMgr.MakeHash(Convert.ToBase64String(key));
        if (false == PlayerPrefsMgr.HasPlainKey(hash))
        {
            return null;
        }

        string value = PlayerPrefsMgr.GetPlainValue(hash);
        byte[] decoded = Convert.FromBase64String(value);

        return CryptMgr.DecodeBlockChain(decoded, 0);
    }
}
