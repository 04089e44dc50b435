/*
 * Shows one character's name, level, max HP and power; the inspector-set select field fixes which
 * character each instance shows. Start fills the texts once, and SetStatus can be called again to
 * refresh them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowStatus : MonoBehaviour
{
    private enum SELECT
    {
        HERO = 0,
        SWORD,
        SPEAR,
        WITCH
    }

    [SerializeField]
    private Text charname;
    [SerializeField]
    private Text level;
    [SerializeField]
    private Text hp;
    [SerializeField]
    private Text power;

    [SerializeField]
    private SELECT select;

    void Start()
    {
        SetStatus();
    }

    public void SetStatus()
    {
        // A select value outside the four cases leaves the texts unchanged.
        switch (select)
        {
            case SELECT.HERO:
                TextStatusSet(Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus());
                break;
            case SELECT.SWORD:
                TextStatusSet(Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus());
                break;
            case SELECT.SPEAR:
                TextStatusSet(Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus());
                break;
            case SELECT.WITCH:
                TextStatusSet(Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus());
                break;
        }
    }

    void TextStatusSet(PlayerStatus value)
    {
        charname.text = value.CharName;
        // With the "#" format, a level of 0 shows as empty text; HP and power use the dungeon
        // number format.
        level.text =value.leval.ToString("#");
        hp.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value.MaxHp);
        power.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value.power);
    }
}
