/*
 * Serializable set of four sprites for volume levels, off through high.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AudioVolumeImage
{
    public Sprite off;
    public Sprite low;
    public Sprite middle;
    public Sprite high;
}
