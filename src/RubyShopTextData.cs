/*
 * Holds serialized ruby shop settings: the items exchangeable for rubies, each with a name and
 * price, and five gold values, adjustGold and goldA to goldD. All setters are private, so the
 * values come only from serialization.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RubyShopTextData
{
    // ルビーと交換できるアイテムたち
    [SerializeField]
    private Item[] item;

    // 金の値段計算
    [SerializeField]
    private double adjustGold;

    // 金の値段計算
    [SerializeField]
    private double goldA;

    // 金の値段計算
    [SerializeField]
    private double goldB;

    // 金の値段計算
    [SerializeField]
    private double goldC;

    // 金の値段計算
    [SerializeField]
    private double goldD;

    public double AdjustGold
    {
        get{ return adjustGold; }
        private set{ adjustGold = value; }
    }
    public double GoldA
    {
        get{ return goldA; }
        private set{ goldA = value; }
    }
    public double GoldB
    {
        get{ return goldB; }
        private set{ goldB = value; }
    }
    public double GoldC
    {
        get{ return goldC; }
        private set{ goldC = value; }
    }
    public double GoldD
    {
        get{ return goldD; }
        private set{ goldD = value; }
    }

    /// <summary>
    /// Returns the stored Item itself without a range check. Callers share that object, so a change
    /// to its fields shows up on later reads.
    /// </summary>
    public Item Items(int value)
    {
        return item[value];
    }

    [System.Serializable]
    public class Item
    {
        public string name;
        public int price;
    }
}
