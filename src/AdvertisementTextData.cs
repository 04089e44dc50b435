/*
 * Holds three serialized ad settings, interstitialCount, apperCount and apperTime, exposed
 * read-only. AppearCount and AppearTime wrap the fields spelled apper.
 */
using UnityEngine;

[System.Serializable]
public class AdvertisementTextData
{
    [SerializeField]
    private int interstitialCount;
    [SerializeField]
    private int apperCount;
    [SerializeField]
    private int apperTime;

    public int InterstitialCount
    {
        get { return interstitialCount; }
        private set { interstitialCount = value; }
    }

    public int AppearCount
    {
        get { return apperCount; }
        private set { apperCount = value; }
    }

    public int AppearTime
    {
        get { return apperTime; }
        private set { apperTime = value; }
    }
}
