// Stand-in for the PlayerPrefsX helper: a string array kept in one PlayerPrefs key.
using UnityEngine;

public static class PlayerPrefsX
{
    const char Separator = '\u001f';

    public static string[] GetStringArray(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return value == string.Empty ? new string[0] : value.Split(Separator);
    }

    public static bool SetStringArray(string key, string[] value)
    {
        PlayerPrefs.SetString(key, string.Join(Separator, value));
        return true;
    }
}
