// The maker's library (MTProtocol): CConfiguration, the player's settings and counters kept in PlayerPrefs.
using System.Globalization;
using UnityEngine;

namespace MTProtocol
{
    public enum ConfigurationNameType
    {
        CUR_STAGE_NUM,
        SOUND_SETTING,
        MUSIC_SETTING,
        LOGIN_TIME,
        LOGIN_SEQ,
        COIN_NUM,
        MOVES_NUM,
        SHOVE_NUM,
        KETTLE_NUM,
        MAGIC_NUM,
        ROCKET_NUM,
    }

    /// <summary>
    /// Each value is kept under the key "config_" + its name: int and bool (1/0) as PlayerPrefs ints,
    /// long as a string. Sound and music default to on, everything else to 0.
    /// </summary>
    public class CConfiguration
    {
        private static string GetKey(ConfigurationNameType name)
        {
            return "config_" + name.ToString();
        }

        public static int GetConfigInt(ConfigurationNameType name)
        {
            return PlayerPrefs.GetInt(GetKey(name), 0);
        }

        public static long GetConfigLong(ConfigurationNameType name)
        {
            long value;
            string text = PlayerPrefs.GetString(GetKey(name), "0");
            if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return 0;
            }
            return value;
        }

        public static bool GetConfigBool(ConfigurationNameType name)
        {
            bool def = (name == ConfigurationNameType.SOUND_SETTING || name == ConfigurationNameType.MUSIC_SETTING);
            return PlayerPrefs.GetInt(GetKey(name), def ? 1 : 0) != 0;
        }

        public static void SetConfig(ConfigurationNameType name, int value)
        {
            PlayerPrefs.SetInt(GetKey(name), value);
        }

        public static void SetConfig(ConfigurationNameType name, long value)
        {
            PlayerPrefs.SetString(GetKey(name), value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetConfig(ConfigurationNameType name, bool value)
        {
            PlayerPrefs.SetInt(GetKey(name), value ? 1 : 0);
        }
    }
}
