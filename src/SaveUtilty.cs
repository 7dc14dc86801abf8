/*
 * Each Set call writes one PlayerPrefs string per key and the matching Get call splits it back, so
 * a key must be read with the same element type it was written with. A Set with null or an empty
 * array makes Get return an empty array.
 */
using System;
using UnityEngine;

/// <summary>
/// 存档辅助：把数组存成一个 PlayerPrefs 字符串。
/// int 数组以 ',' 连接，string 数组以 '\n' 连接（元素本身可含逗号，如 RankData）；
/// 键不存在时返回空数组。
/// </summary>
public static class SaveUtilty
{
    const char INT_SEPARATOR = ',';
    const char STRING_SEPARATOR = '\n';

    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(value))
        {
            return new int[0];
        }
        string[] parts = value.Split(INT_SEPARATOR);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // Parts that fail to parse become 0 instead of causing an error, so "3,x,5" is read
            // back as {3, 0, 5}.
            int.TryParse(parts[i], out result[i]);
        }
        return result;
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, values == null ? string.Empty : string.Join(INT_SEPARATOR.ToString(), Array.ConvertAll(values, v => v.ToString())));
    }

    public static string[] GetStringArray(string key)
    {
        string value = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(value))
        {
            return new string[0];
        }
        return value.Split(STRING_SEPARATOR);
    }

    public static void SetStringArray(string key, string[] values)
    {
        if (values == null || values.Length == 0)
        {
            PlayerPrefs.SetString(key, string.Empty);
            return;
        }
        string[] tmp = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // null 元素（如没有奖励的排名）存为空串
            tmp[i] = values[i] == null ? string.Empty : values[i].Replace(STRING_SEPARATOR, ' ');
        }
        PlayerPrefs.SetString(key, string.Join(STRING_SEPARATOR.ToString(), tmp));
    }
}
