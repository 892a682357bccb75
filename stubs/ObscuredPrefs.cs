// Stand-in for the anti-cheat plug-in's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): the
// same calls over PlayerPrefs, with no obfuscation.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static void Save() => PlayerPrefs.Save();
    }
}
