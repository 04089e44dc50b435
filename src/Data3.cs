/*
 * Serializable record whose constructor fills RubyNum and NowRerickCount from PlayerPrefs, which
 * give zero for missing keys.
 */
using UnityEngine;

[System.Serializable]
public class Data3
{
    public string TMemberId;
    public int RubyNum;
    public int NowRerickCount;

    public Data3()
    {
        RubyNum = PlayerPrefs.GetInt("RubyNum");
        NowRerickCount = PlayerPrefs.GetInt("NowRerickCount");
    }
}
