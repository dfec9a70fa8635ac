/*
 * Keeps a UI Text showing the localized string for its key or id, and refreshes it whenever
 * SystemEventMgr delivers a ChangeLanguage message. Lookup tries the common text table on
 * Persistent first and falls back to the game's own table on GameMgr. The record that is found
 * overwrites TextKey and TextId, so later language changes reload the same entry. A missing id
 * throws, while a missing key shows the TEXT_LOAD_ERROR placeholder.
 */
using System;
using DataClass;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    [RequireComponent(typeof(Text))]
    public class LocalizeText : MonoBehaviour, IMessageListener<object>
    {
        /// <summary>
        /// Used only when TextKey is "None" or empty; 0 means no id is set.
        /// </summary>
        [HideInInspector] public int TextId;
        public string TextKey = "None";

        [HideInInspector] public Text Text;

        /// <summary>
        /// The listener is registered here and removed in OnDestroy, so the two calls must stay
        /// paired.
        /// </summary>
        void Awake()
        {
            SystemEventMgr.AddListener("ChangeLanguage", this);
            Text = GetComponent<Text>();
        }

        void Start()
        {
            Reset();
        }

        void OnDestroy()
        {
            SystemEventMgr.RemoveListener("ChangeLanguage", this);
        }

        /// <summary>
        /// The key wins over the id; with neither set, the text is left as authored.
        /// </summary>
        public void Reset()
        {
            if (TextKey != "None" && !string.IsNullOrEmpty(TextKey))
            {
                Text.text = GetLocalizeText(TextKey);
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
            Text.text = GetLocalizeText(textKey);
        }

        public void SetText(int id)
        {
            Text.text = GetLocalizeText(id);
        }

        /// <summary>
        /// A default TextData has ID 0, and both lookups use that value to mean not found.
        /// </summary>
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
            if (tmpData.ID == 0)
            {
                throw new NullReferenceException(string.Format("can't find TextData for [{0}]", id));
            }
            return GetStringByCountryCode(tmpData, "TEXT_LOAD_ERROR");
        }

        /// <summary>
        /// Unlike the id overload, this never throws: an unknown key yields TEXT_LOAD_ERROR and
        /// leaves TextKey and TextId unchanged.
        /// </summary>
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
            return GetStringByCountryCode(tmpData, "TEXT_LOAD_ERROR");
        }

        string GetStringByCountryCode(TextData data, string error)
        {
            if (data.ID != 0)
            {
                // Storing the found key and id makes Reset reload this entry on the next language
                // change, even after a SetText call.
                TextKey = data.Key;
                TextId = data.ID;
                return TextLoader.GetStringByCountryCode(data, error);
            }

            return error;
        }
    }
}
