/*
 * Does the same localization as LocalizeText for a TextMeshPro label, and also swaps the font for
 * each language. On Start and on each ChangeLanguage message, Reset first applies the FontData
 * entry that matches Persistent.CountryCode. It then reloads the string by key or id from the
 * common table, falling back to the game's table, and formats it again with the arguments of a
 * formatted SetText. A found record overwrites TextKey and TextId so the next refresh loads the
 * same entry. An unknown id throws; an unknown key shows TEXT_LOAD_ERROR.
 */
using System;
using DataClass;
using TMPro;
using UnityEngine;

namespace Common
{
    [RequireComponent(typeof(TextMeshPro))]
    public class LocalizeTextMeshPro : MonoBehaviour, IMessageListener<object>
    {
        /// <summary>
        /// One font and style for each country code, set in the inspector.
        /// </summary>
        [Serializable]
        public struct FontData 
        {
            public CountryCode CountryCode;
            public TMP_FontAsset Font;
            public FontStyles FontStyle;
        }

        public FontData[] FontDatas;
        [HideInInspector] public int TextId;
        public string TextKey = "None";

        /// <summary>
        /// Can be assigned in the inspector; Awake fills it from this object only when it is left
        /// empty.
        /// </summary>
        public TextMeshPro Text;

        /// <summary>
        /// The arguments of the last formatted SetText, applied again by Reset; null otherwise.
        /// </summary>
        object[] _args;

        void Awake()
        {
            SystemEventMgr.AddListener("ChangeLanguage", this);
            if (Text == null)
                Text = GetComponent<TextMeshPro>();
        }

        void Start()
        {
            Reset();
        }

        void OnDestroy()
        {
            SystemEventMgr.RemoveListener("ChangeLanguage", this);
        }

        public void Reset()
        {
            // The font is set before the text so the new string renders in the new language's
            // font.
            SetLocalizedFont();

            if (TextKey != "None" && !string.IsNullOrEmpty(TextKey))
            {
                Text.text = _args == null ? GetLocalizeText(TextKey) : string.Format(GetLocalizeText(TextKey), _args);
            }
            else if (TextId != 0)
            {
                Text.text = GetLocalizeText(TextId);
            }
        }

        public void OnMessage(string message, object obj)
        {
            switch (message)
            {
                case "ChangeLanguage":
                    Reset();
                    break;
            }
        }

        public void SetText(string textKey)
        {
            _args = null;
            Text.SetText(GetLocalizeText(textKey));
        }

        /// <summary>
        /// The localized string is used as a format pattern: a text of "{0} gold" with args 5 shows
        /// "5 gold". A placeholder index beyond the end of args throws FormatException.
        /// </summary>
        public void SetText(string textKey, params object[] args)
        {
            _args = args;
            Text.SetText(string.Format(GetLocalizeText(textKey), args));
        }

        public void SetText(int id)
        {
            _args = null;
            Text.SetText(GetLocalizeText(id));
        }

        string GetLocalizeText(int id)
        {
            var tmpData = new TextData();
            if (Persistent.Instance != null)
            {
                if (Persistent.CommonTextDataMgr.IsExist(id))
                {
                    tmpData = Persistent.CommonTextDataMgr.GetData(id);
                }
            }
            if (tmpData.ID == 0)
            {
                if (GameMgr.Instance != null)
                {
                    if (GameMgr.DataMgr.TextDataMgr.IsExist(id))
                    {
                        tmpData = GameMgr.DataMgr.TextDataMgr.GetData(id);
                    }
                }
            }
            // ID 0 after both tables means no record exists; this overload throws instead of
            // showing the placeholder.
            if (tmpData.ID == 0)
            {
                throw new NullReferenceException(string.Format("can't find TextData for [{0}]", id));
            }
            return GetStringByCountryCode(tmpData, "TEXT_LOAD_ERROR");
        }

        string GetLocalizeText(string key)
        {
            var tmpData = new TextData();
            if (Persistent.Instance != null)
            {
                if (Persistent.CommonTextDataMgr.IsExist(key))
                {
                    tmpData = Persistent.CommonTextDataMgr.GetData(key);
                }
            }
            if (tmpData.ID == 0)
            {
                if (GameMgr.Instance != null)
                {
                    if (GameMgr.DataMgr.TextDataMgr.IsExist(key))
                    {
                        tmpData = GameMgr.DataMgr.TextDataMgr.GetData(key);
                    }
                }
            }
            // An unknown key is not an error here: it returns TEXT_LOAD_ERROR and keeps TextKey
            // and TextId as they were.
            return GetStringByCountryCode(tmpData, "TEXT_LOAD_ERROR");
        }

        string GetStringByCountryCode(TextData data, string error)
        {
            if (data.ID != 0)
            {
                TextKey = data.Key;
                TextId = data.ID;
                return TextLoader.GetStringByCountryCode(data, error);
            }

            return error;
        }

        /// <summary>
        /// The loop checks every entry without stopping, so if two entries share a country code the
        /// later one wins; with no match the current font stays.
        /// </summary>
        void SetLocalizedFont()
        {
            for (int i = 0; i < FontDatas.Length; ++i)
            {
                if (FontDatas[i].CountryCode == Persistent.CountryCode)
                {
                    Text.font = FontDatas[i].Font;
                    Text.fontStyle = FontDatas[i].FontStyle;
                }
            }
        }
    }
}
