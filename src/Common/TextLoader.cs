using DataClass;

namespace Common
{
    /// <summary>
    /// Looks up localised text by key or id: the common text table of Persistent first (loaded at
    /// boot), then the game's table once GameMgr has one, and returns the string of
    /// Persistent.CountryCode. A text that is not found gives "TEXT_LOAD_ERROR".
    /// </summary>
    public static class TextLoader
    {
        private const string LoadError = "TEXT_LOAD_ERROR";

        public static string GetText(string key)
        {
            if (Persistent.Instance != null && Persistent.CommonTextDataMgr.IsExist(key))
            {
                return GetStringByCountryCode(Persistent.CommonTextDataMgr.GetData(key), LoadError);
            }

            if (GameMgr.Instance != null && GameMgr.DataMgr.TextDataMgr.IsExist(key))
            {
                return GetStringByCountryCode(GameMgr.DataMgr.TextDataMgr.GetData(key), LoadError);
            }

            return LoadError;
        }

        public static string GetText(int id)
        {
            if (Persistent.Instance != null && Persistent.CommonTextDataMgr.IsExist(id))
            {
                return GetStringByCountryCode(Persistent.CommonTextDataMgr.GetData(id), LoadError);
            }

            if (GameMgr.Instance != null && GameMgr.DataMgr.TextDataMgr.IsExist(id))
            {
                return GetStringByCountryCode(GameMgr.DataMgr.TextDataMgr.GetData(id), LoadError);
            }

            return LoadError;
        }

        /// <summary>
        /// The string of data in the current language, or error when it has none.
        /// </summary>
        public static string GetStringByCountryCode(TextData data, string error)
        {
            string text;
            switch (Persistent.CountryCode)
            {
                case CountryCode.KR:
                    text = data.KR;
                    break;
                case CountryCode.EN:
                    text = data.EN;
                    break;
                case CountryCode.CN:
                    text = data.CN;
                    break;
                default:
                    text = null;
                    break;
            }

            return string.IsNullOrEmpty(text) ? error : text;
        }
    }
}
