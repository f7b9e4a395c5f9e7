// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat, 1.x layout): the obscured types hold their
// value in plain form and ObscuredPrefs stores through PlayerPrefs with no encryption. See README.md.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    // Each value is one private serialized field, so JsonUtility writes e.g. "coin":{"value":120}.
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] int value;

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
        public static implicit operator int(ObscuredInt obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] float value;

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat { value = value }; }
        public static implicit operator float(ObscuredFloat obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] bool value;

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool { value = value }; }
        public static implicit operator bool(ObscuredBool obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
