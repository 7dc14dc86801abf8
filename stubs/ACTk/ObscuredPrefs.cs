// Stand-in for Anti-Cheat Toolkit (CodeStage) ObscuredPrefs: PlayerPrefs with the key and the value obscured.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each entry is kept in PlayerPrefs as a string under an obscured key, its value obscured too
    /// (XOR with a fixed key, then Base64), so a plain PlayerPrefs read of the same key finds nothing.
    /// </summary>
    public static class ObscuredPrefs
    {
        const string CryptoKey = "e806f6";

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = Read(key);
            int result;
            return value != null && int.TryParse(value, out result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Write(key, value.ToString());
        }

        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string value = Read(key);
            return value == null ? defaultValue : value == "1";
        }

        public static void SetBool(string key, bool value)
        {
            Write(key, value ? "1" : "0");
        }

        static string Read(string key)
        {
            string hiddenKey = Encrypt(key);
            if (!PlayerPrefs.HasKey(hiddenKey)) return null;
            try
            {
                return Decrypt(PlayerPrefs.GetString(hiddenKey));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        static void Write(string key, string value)
        {
            PlayerPrefs.SetString(Encrypt(key), Encrypt(value));
        }

        static string Encrypt(string value)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value)));
        }

        static string Decrypt(string value)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value)));
        }

        static byte[] Xor(byte[] data)
        {
            for (int i = 0; i < data.Length; i++) data[i] ^= (byte)CryptoKey[i % CryptoKey.Length];
            return data;
        }
    }
}
