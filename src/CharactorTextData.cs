/*
 * Holds starting tuning values read from the master data JSON: four adjustment numbers and one
 * PlayerStatus per character. JsonUtility fills them through the serialized private fields, and
 * the public properties expose them read-only outside the class. ClientData.InitCharStatus reads
 * originHp and originPower from each of the four characters to seed their level-1 stats.
 */
using UnityEngine;

//プレイヤーの最初の思想
[System.Serializable]
public class CharactorTextData
{

    [SerializeField] private double adjustHp;//基本は固定
    [SerializeField] private double adjustAtk;//戦闘画面で継続する項目
    [SerializeField] private double adjustStrGold;//Gを強化したときの増加割合

    [SerializeField] private double strInitGold;

    public double AdjustHp
    {
        get { return adjustHp; }
        private set { adjustHp = value; }
    }
    public double AdjustAtk
    {
        get { return adjustAtk; }
        private set { adjustAtk = value; }
    }
    public double AdjustStrGold
    {
        get { return adjustStrGold; }
        private set { adjustStrGold = value; }
    }
    public double StrInitGold
    {
        get { return strInitGold; }
        private set { strInitGold = value; }
    }

    /// <summary>
    /// Hero, Sword, Spear and Witch each carry the base hp and power used when a fresh save is
    /// initialised.
    /// </summary>
    [SerializeField] private PlayerStatus hero;

    public PlayerStatus Hero
    {
        get { return hero; }
        private set { hero = value; }
    }

    [SerializeField] private PlayerStatus sword;

    public PlayerStatus Sword
    {
        get { return sword; }
        private set { sword = value; }
    }

    [SerializeField] private PlayerStatus spear;

    public PlayerStatus Spear
    {
        get { return spear; }
        private set { spear = value; }
    }

    [SerializeField] private PlayerStatus witch;

    public PlayerStatus Witch
    {
        get { return witch; }
        private set { witch = value; }
    }
}
