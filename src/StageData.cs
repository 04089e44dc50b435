/*
 * Holds a stage's index, wave number and encounter interval.
 */
using UnityEngine;
[System.Serializable]
public class StageData
{
    [SerializeField]
    private int index;
    [SerializeField]
    private int wave;
    /// <summary>
    /// Without SerializeField, encountInterval is left out of serialization and has to be set in
    /// code.
    /// </summary>
    private float encountInterval;
//    ステージに必要なデータ

    //    ステージID
    public int Index
    {
        get { return index; }
        set { index = value; }
    }
    //    ウェーブ
    public int Wave
    {
        get { return wave; }
        set { wave = value; }
    }
    //    出現間隔
    public float EncountInterval
    {
        get { return encountInterval;}
        set { encountInterval = value;}
    }
}
