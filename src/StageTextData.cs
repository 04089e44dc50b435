/*
 * Stage master data filled by JsonUtility: three stage level values, a per-stage StageInfo array,
 * and a wave cap of 5. The cap is private and not serialized, so the JSON cannot change it.
 * GetStageInfo returns Clone() of the indexed entry rather than the stored one, and an index
 * outside the array throws.
 */
using UnityEngine;

[System.Serializable]
public class StageTextData
{
    [SerializeField] int stageLevel1;
    [SerializeField] int stageLevel2;
    [SerializeField] int stageLevel3;

    [SerializeField] StageInfo[] stageInfo;

    //読み取り限定プロパティ
    /// <summary>
    /// １回のステージで発生する最大数
    /// </summary>
    private int maxWAVE=5;

    public int MAXWAVE
    {
        get { return maxWAVE; }
    }

    public int StageLevel1
    {
        get { return stageLevel1; }
        private set { stageLevel1 = value; }
    }
    public int StageLevel2
    {
        get { return stageLevel2; }
        private set { stageLevel2 = value; }
    }
    public int StageLevel3
    {
        get { return stageLevel3; }
        private set { stageLevel3 = value; }
    }

    public StageInfo GetStageInfo(int index)
    {
        return stageInfo[index].Clone();
    }
}
