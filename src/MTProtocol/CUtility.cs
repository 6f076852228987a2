// The maker's library (MTProtocol): CUtility, random numbers, Unix time, text files and the device id.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace MTProtocol
{
    public class CUtility
    {
        private static readonly DateTime sEpoch = new DateTime(1970, 1, 1);
        private const string DEVICE_ID_KEY = "device_id";

        // A whole number from min to max, both ends included.
        public static int GetRandom(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        // Whole seconds from 1970-01-01 to the clock value given (its Kind is ignored), so two
        // consecutive local midnights are exactly 86400 apart.
        public static long DateTimeToUnixTime(DateTime time)
        {
            return (time.Ticks - sEpoch.Ticks) / TimeSpan.TicksPerSecond;
        }

        public static string LoadFile(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        public static void SaveFile(string path, string content)
        {
            File.WriteAllText(path, content, Encoding.UTF8);
        }

        // Made once and then kept in PlayerPrefs, so it stays the same from run to run.
        public static string GetDeviceId()
        {
            string id = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(DEVICE_ID_KEY, id);
            }
            return id;
        }
    }
}
