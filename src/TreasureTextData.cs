/*
 * Holds serialized treasure settings that SaveTreasure.Start reads: the chest appearance
 * threshold, a starting gold amount, and drop percentages for gold, potion, ruby and stone. All
 * setters are private, so the values come only from serialization.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TreasureTextData
{
    // 宝物が出現する確率
    [SerializeField]
    private int fairyApper;

    // 金の初期値
    [SerializeField]
    private int goldInitManey;

    // 金が出現する確率
    [SerializeField]
    private int goldPercent;

    // ポーションが出現する確率
    [SerializeField]
    private int potionPercent;

    // ルビーが出現する確率
    [SerializeField]
    private int rubyPercent;

    // ストーンが出現する確率
    [SerializeField]
    private int stonePercent;

 
    /// <summary>
    /// Wraps the field spelled fairyApper. SaveTreasure.Appear spawns a chest only when the value
    /// passed to it is below this number.
    /// </summary>
    public int FairyAppear
    {
        get{ return fairyApper; }
        private set{ fairyApper = value; }
    }
    public int GoldInitManey
    {
        get{ return goldInitManey; }
        private set{ goldInitManey = value; }
    }
    public int GoldPercent
    {
        get{ return goldPercent; }
        private set{ goldPercent = value; }
    }
    public int PotionPercent
    {
        get{ return potionPercent; }
        private set{ potionPercent = value; }
    }
    public int RubyPercent
    {
        get{ return rubyPercent; }
        private set{ rubyPercent = value; }
    }
    public int StonePercent
    {
        get{ return stonePercent; }
        private set{ stonePercent = value; }
    }

}
