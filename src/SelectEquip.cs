/*
 * Shows ten equipment slots from a base index, plus details and a marker for one chosen slot.
 * SetTargetIndex sets the base and redraws the slots. SelectEquips turns a 1-based slot into an
 * equipment index, lets EquipLevelUp enable or gray its button, and redraws the details. LevelUp
 * raises that equipment's level through DataManager, redraws and saves equipment and user data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectEquip : MonoBehaviour {
    [SerializeField]
    private Equip selectEquipInfo;
    [SerializeField]
    private EquipLevelUp equipLevelUpWin;
    [SerializeField]
    private Image[] image;
    [SerializeField]
    private Text[] numLevel;
    [SerializeField]
    private Image equipImage;
    [SerializeField]
    private Text equipName;
    [SerializeField]
    private Text equipAtk;
    [SerializeField]
    private Text equipLevel;

    /// <summary>
    /// Index is the base of the shown row, SelectTarget the chosen slot from 1 to 10, and
    /// TargetIndex equals Index + SelectTarget - 1.
    /// </summary>
    private int TargetIndex;
    private int SelectTarget;
    private int Index;

    [SerializeField]
    private Sprite targetTex;
    [SerializeField]
    private GameObject target;

    void Start()
    {
    }

    /// <summary>
    /// image and numLevel need at least ten entries; slot i shows equipment Index + i.
    /// </summary>
    public void SetSprite()
    {
        for (int i = 0; i < 10; i++)
        {
            image[i].sprite = Singleton<DataManager>.Instance.clientData.equips.GetEquipChangeSprite(Index + i);
            numLevel[i].text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(Index + i).ToString();
        }
    }

    public void SetSound(int value) {
      if( !Singleton<DataManager>.Instance.clientData.equips.GetIsBuy( Index +  value - 1 ) ) return;
      Singleton<AudioManager>.Instance.PlaySE( SEIndex.ENTER );
    }

    /// <summary>
    /// Slots not bought are ignored, and the previous choice stays. With Index 61 and value 3,
    /// TargetIndex becomes 63 when that item is bought.
    /// </summary>
    public void SelectEquips(int value)
    {
        if (Singleton<DataManager>.Instance.clientData.equips.GetIsBuy(Index + value - 1) == false)
        {
            return;
        }
        SelectTarget = value;
        TargetIndex = Index + SelectTarget - 1;

        equipLevelUpWin.CheckPushEquip(TargetIndex);
        SelectInfoUpdate();
    }

    void SelectInfoUpdate()
    {
        int level = 0;
        string name = "";
        double Atk = 0;

        // GetEquipData fills level, name and Atk through ref. The label then depends on the index:
        // below 11 it reads attack, 11 to 60 health, 61 and up attack again.
        Singleton<DataManager>.Instance.clientData.equips.GetEquipData(TargetIndex, ref level, ref name, ref Atk);

        equipLevel.text = "Lv:" + level.ToString();
        equipName.text = name;
        //アクセサリー系なら表記を変える
        if (TargetIndex < 11)
        {
            equipAtk.text = "攻撃力"
                + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Atk) + "%アップ";
        }
        else if (TargetIndex < 61)
        {
            equipAtk.text = "体力"
              + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Atk) + "%アップ";
        }
        else
        {
            equipAtk.text = "攻撃力"
              + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Atk) + "%アップ";
        }
        equipImage.sprite = Singleton<DataManager>.Instance.clientData.equips.GetEquipChangeSprite(TargetIndex);

        TargetObjSetPos();
    }

    /// <summary>
    /// Slots 1 to 5 form the top row at y 55 and 6 to 10 the bottom row at y -75. x runs from -230
    /// in steps of 115, so slot 7 lands at (-115, -75); a slot outside 1..10 keeps the old x.
    /// </summary>
    void TargetObjSetPos()
    {
        Vector3 pos = target.transform.localPosition;

        if (SelectTarget < 6)
        {
            pos.y = 55;
        }
        else
        {
            pos.y = -75;
        }

        if (SelectTarget == 1 || SelectTarget == 6)
        {
            pos.x = -230;
        }
        else if (SelectTarget == 2 || SelectTarget == 7)
        {
            pos.x = -115;
        }
        else if (SelectTarget == 3 || SelectTarget == 8)
        {
            pos.x = 0;
        }
        else if (SelectTarget == 4 || SelectTarget == 9)
        {
            pos.x = 115;
        }
        else if (SelectTarget == 5 || SelectTarget == 10)
        {
            pos.x = 230;
        }

        // The values are local coordinates, so the local z is left unchanged.
        target.transform.localPosition = pos;
    }

    /// <summary>
    /// After the level change and redraw, both equipment and user info are saved.
    /// </summary>
    public void LevelUp()
    {
        Singleton<DataManager>.Instance.clientData.equips.EquipsLevelUp(TargetIndex);
        SelectInfoUpdate();
        SetSprite();
        Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.equips);
        Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.userInfo);
    }

    /// <summary>
    /// SelectTarget and TargetIndex stay as they were; callers follow with SelectEquips to choose
    /// within the new row.
    /// </summary>
    public void SetTargetIndex(int value)
    {
        Index = value;
        SetSprite();
    }

}
