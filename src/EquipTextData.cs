/*
 * Holds serialized equipment settings: the starting prices for weapon, armor and accessory, two
 * price adjustment values and the grade array of unlock conditions. EquipsData.CheckEquipOpen
 * reads Grade(0) to Grade(9) and compares each with the player's MaxStage.
 */
using UnityEngine;

[System.Serializable]
public class EquipTextData
{
    // 武器値段
    [SerializeField]
    private double weponInitManey;

    // 防具値段
    [SerializeField]
    private double armorInitManey;

    // アクセ値段
    [SerializeField]
    private double accesInitManey;

    // 値段加工
    [SerializeField]
    private double adjustManey;

    // 加工値上昇
    [SerializeField]
    private double adjustUpRise;

    // 開放条件
    [SerializeField]
    private int[] grade;

    public double WeponInitManey
    {
        get { return weponInitManey; }
        private set { weponInitManey = value; }
    }
    public double ArmorInitManey
    {
        get { return armorInitManey; }
        private set { armorInitManey = value; }
    }
    public double AccesInitManey
    {
        get { return accesInitManey; }
        private set { accesInitManey = value; }
    }
    public double AdjustManey
    {
        get { return adjustManey; }
        private set { adjustManey = value; }
    }
    public double AdjustUpRise
    {
        get { return adjustUpRise; }
        private set { adjustUpRise = value; }
    }

    /// <summary>
    /// Returns grade[value] directly with no range check. CheckEquipOpen needs at least ten
    /// entries, and an index outside the array throws.
    /// </summary>
    public int Grade(int value)
    {
        return grade[value];
    }
}
