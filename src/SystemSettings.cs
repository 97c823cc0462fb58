/*
 * Stores music and sound volume as integers in PlayerPrefs under fixed keys; each getter reads the
 * value fresh, returning 1 when the key has never been set, and each setter writes it straight
 * back.
 */
using UnityEngine;

public static class SystemSettings
{
    private static string strMusicVolume = "Music_Volume";
    public static int Music_Volume
    {
        get
        {
            int volume = PlayerPrefs.GetInt(strMusicVolume, 1);
            return volume;
        }
        set
        {
            PlayerPrefs.SetInt(strMusicVolume, value);
        }
    }

    private static string strSoundVolume = "Sound_Volume";
    public static int Sound_Volume
    {
        get
        {
            int volume = PlayerPrefs.GetInt(strSoundVolume, 1);
            return volume;
        }
        set
        {
            PlayerPrefs.SetInt(strSoundVolume, value);
        }
    }
}
