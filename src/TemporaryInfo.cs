/*
 * Stores a suspended battle so it can be resumed: stage data, the selected stage, the collected
 * loot, an exists flag, and four status and four buff records. TempBuffData keeps a buff's active
 * flag and time. TemporaryStatus keeps HP and MP.
 */
using UnityEngine;
using System;

// 中断状態のセーブデータクラス
[System.Serializable]
public class TemporaryInfo
{
    public StageData stage;
    [SerializeField]
    private int selectStage;
    public BattleData getItemsData;
    [SerializeField]
    private bool exists;
    [SerializeField]
    private TemporaryStatus[] tempStatus = new TemporaryStatus[4];
    [SerializeField]
    private TempBuffData[] tempBuffData = new TempBuffData[4];

    /// <summary>
    /// Creates the stage and loot objects. The two four-slot arrays hold null entries until they
    /// are filled or deserialized.
    /// </summary>
    public TemporaryInfo()
    {
        stage = new StageData();
        getItemsData = new BattleData();
    }

    public int SelectStage
    {
        get { return selectStage; }
        set { selectStage = value; }
    }

    /// <summary>
    /// Returns the stored record itself, so changes to it update this save. An index outside 0-3
    /// throws.
    /// </summary>
    public TemporaryStatus getStatus(int value)
    {
        return tempStatus[value];
    }

	public TempBuffData getBuffData(int value)
    {
        return tempBuffData[value];
    }

    // 入力された値があるかどうか
    public bool Exists
    {
        get { return exists; }
        set { exists = value; }
    }
}

// 一時保存データのバフ用
[System.Serializable]
public class TempBuffData
{
    [SerializeField]
    private bool active;
    [SerializeField]
    private float time;
	
    public bool Active
    {
        get { return active; }
        set { active = value; }
    }
    public float Time
    {
        get { return time; }
        set { time = value; }
    }
}
// 一時保存データのステータス用
[System.Serializable]
public class TemporaryStatus
{
    [SerializeField]
    private double hp;
    [SerializeField]
    private float mp;
	
    public double HP
    {
        get { return hp; }
        set { hp = value; }
    }
    public float MP
    {
        get { return mp; }
        set { mp = value; }
    }
}
