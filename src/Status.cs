/*
 * Holds the status of the four party characters (hero, swordsman, spear user and witch), each with
 * its own PlayerEquip. The getters return the stored objects, so callers change the saved status
 * directly.
 */
using UnityEngine;

// ステータスのクラス
[System.Serializable]
public class Status {
    [SerializeField]
    private PlayerStatus HeroStatus;//勇者ステータス
    [SerializeField]
    private PlayerStatus SwordStatus;//剣士ステータス
    [SerializeField]
    private PlayerStatus SpearStatus;//槍使いステータス
    [SerializeField]
    private PlayerStatus WitchStatus;//魔女ステータス

    public Status()
    {
        HeroStatus = new PlayerStatus();
        SwordStatus = new PlayerStatus();
        SpearStatus = new PlayerStatus();
        WitchStatus = new PlayerStatus();
        // Each character starts with a new PlayerEquip whose three slots are 0.
        HeroStatus.equip = new PlayerEquip();
        SwordStatus.equip = new PlayerEquip();
        SpearStatus.equip = new PlayerEquip();
        WitchStatus.equip = new PlayerEquip();
    }

    public PlayerStatus getHeroStatus()
    {
        return HeroStatus;
    }
    public PlayerStatus getSwordStatus()
    {
        return SwordStatus;
    }
    public PlayerStatus getSpearStatus()
    {
        return SpearStatus;
    }
    public PlayerStatus getWitchStatus()
    {
        return WitchStatus;
    }
}
