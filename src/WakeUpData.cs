/*
 * Stores a serialized counter and four flags, Tcheck, Bcheck, Rcheck and Pcheck, with plain
 * getters and setters. The default constructor starts at count 0 with every flag false, and the
 * copy constructor takes all five values.
 */
using UnityEngine;

[System.Serializable]
public class WakeUpData
{
    // 何回目かをｶｳﾝﾄ
    [SerializeField]
    private int count;

    // 累計「仲間全員OK」
    [SerializeField]
    private bool tCheck;

    // 累計「ペロペロOK」
    [SerializeField]
    private bool bCheck;

    // 累計「触ってる時に目覚めさせる」
    [SerializeField]
    private bool rCheck;

    // 累計「一度もズタボロに出来ていない」
    [SerializeField]
    private bool pCheck;

    public WakeUpData()
    {
        count = 0;
        tCheck = false;
        bCheck = false;
        rCheck = false;
        pCheck = false;
    }

    public WakeUpData(WakeUpData check)
    {
        // All five fields are value types, so changing the copy leaves the original alone.
        count = check.count;
        tCheck = check.tCheck;
        bCheck = check.bCheck;
        rCheck = check.rCheck;
        pCheck = check.pCheck;
    }

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public bool Tcheck
    {
        get { return tCheck; }
        set { tCheck = value; }
    }
    public bool Bcheck
    {
        get { return bCheck; }
        set { bCheck = value; }
    }
    public bool Rcheck
    {
        get { return rCheck; }
        set { rCheck = value; }
    }
    public bool Pcheck
    {
        get { return pCheck; }
        set { pCheck = value; }
    }
}
