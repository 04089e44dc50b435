/*
 * Drives the equipment upgrade screen. The player picks one of four characters and one of three
 * equipment kinds, and the pair becomes a base index for the SelectEquip panel, which shows ten
 * slots from that base. selectchar and selectequip hold the choice. Every tab change grays the
 * other icons, whitens the pressed one and goes through IconPush, which maps the pair to a base
 * and asks the panel for slot 1. The panel calls back CheckPushEquip to enable or gray the upgrade
 * button, and LevelUp upgrades the chosen slot and spends one stone.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipLevelUp : MonoBehaviour
{
    /// <summary>
    /// Characters whose gear can be shown; CharToWepon and CharToArmor switch on this value to pick
    /// a base index.
    /// </summary>
    private enum SELECT
    {
        HERO,
        SWORD,
        SPEAR,
        WITCH,
    };

    /// <summary>
    /// Equipment kind tab; IconPush switches on it to choose which mapping runs.
    /// </summary>
    private enum SELECTEQUIP
    {
        WEPON,
        ARMOR,
        ACCESSORIES,
    };

    private SELECT selectchar;
    private SELECTEQUIP selectequip;

    /// <summary>
    /// For accessories, true shows the row starting at index 1 and false the row starting at 11;
    /// AccessChange flips it.
    /// </summary>
    private bool isAccessoriesAtk = true;

    [SerializeField]
    private SelectEquip showSelectInfo;

    [SerializeField]
    private Text stoneText;
    [SerializeField]
    private Text HPorATK;

    [SerializeField]
    private GameObject heroIcon;
    [SerializeField]
    private GameObject swordIcon;
    [SerializeField]
    private GameObject spearIcon;
    [SerializeField]
    private GameObject witchIcon;

    [SerializeField]
    private GameObject weponIcon;
    [SerializeField]
    private GameObject armorIcon;
    [SerializeField]
    private Animator flashAnimator;

    [SerializeField]
    private GameObject accessoriesIcon;

    /// <summary>
    /// Visible only while the accessories tab is active, because IconPush hides it and only
    /// CharToAccess shows it again.
    /// </summary>
    [SerializeField]
    private CanvasGroup cursor;
    private bool isChange;

    [SerializeField]
    private GameObject pushButton;

    /// <summary>
    /// Starts on the hero's weapons: the other character and kind icons are grayed, then the panel
    /// is pointed at base 61 and asked for slot 1. heroIcon and weponIcon keep their scene colour.
    /// </summary>
    private void Awake()
    {
        swordIcon.GetComponent<Image>().color = Color.gray;
        spearIcon.GetComponent<Image>().color = Color.gray;
        witchIcon.GetComponent<Image>().color = Color.gray;
        armorIcon.GetComponent<Image>().color = Color.gray;
        accessoriesIcon.GetComponent<Image>().color = Color.gray;

        selectchar = SELECT.HERO;
        selectequip = SELECTEQUIP.WEPON;

        showSelectInfo.SetTargetIndex(61);
        showSelectInfo.SelectEquips(1);
    }

    /// <summary>
    /// Resets to hero and weapons like Awake, but also runs SelectCharactor(heroIcon), which
    /// whitens the hero icon, plays the tab sound and runs IconPush before base 61 and slot 1 are
    /// applied again.
    /// </summary>
    public void Set()
    {
        swordIcon.GetComponent<Image>().color = Color.gray;
        spearIcon.GetComponent<Image>().color = Color.gray;
        witchIcon.GetComponent<Image>().color = Color.gray;
        armorIcon.GetComponent<Image>().color = Color.gray;
        accessoriesIcon.GetComponent<Image>().color = Color.gray;

        selectchar = SELECT.HERO;
        selectequip = SELECTEQUIP.WEPON;
        SelectCharactor(heroIcon);
        showSelectInfo.SetTargetIndex(61);
        showSelectInfo.SelectEquips(1);
    }

    /// <summary>
    /// The party window calls this right after showing this window, so the stone count and shown
    /// equipment match the saved data.
    /// </summary>
    public void Init()
    {
        stoneText.text = Singleton<DataManager>.Instance.clientData.userInfo.Stone.ToString();
        IconPush();
    }

    private void Start()
    {
        CheckStone();
        stoneText.text = Singleton<DataManager>.Instance.clientData.userInfo.Stone.ToString();
    }



    /// <summary>
    /// NotPushLevelUp is the opposite: with raycasts off, taps on the gray button do nothing.
    /// </summary>
    private void OnPushLevelUp()
    {
        pushButton.GetComponent<Image>().raycastTarget = true;
        pushButton.GetComponent<Image>().color = Color.white;
    }

    private void NotPushLevelUp()
    {
        pushButton.GetComponent<Image>().raycastTarget = false;
        pushButton.GetComponent<Image>().color = Color.gray;
    }

    /// <summary>
    /// Looks only at the stone count, not at the selected equipment; Stone 0 grays the button and
    /// Stone 1 enables it.
    /// </summary>
    public void CheckStone()
    {
        if (Singleton<DataManager>.Instance.clientData.userInfo.Stone > 0)
        {
            OnPushLevelUp();
        }
        else
        {
            NotPushLevelUp();
        }
    }

    /// <summary>
    /// SelectEquip passes the chosen equipment index. The button stays off when that item's rise is
    /// 0 or no stones are left, e.g. rise 5 with Stone 0 still disables it.
    /// </summary>
    public void CheckPushEquip(int value)
    {
        if (Singleton<DataManager>.Instance.clientData.equips.GetEquipsRise(value) == 0 ||
            Singleton<DataManager>.Instance.clientData.userInfo.Stone <= 0)
        {
            NotPushLevelUp();
        }
        else
        {
            OnPushLevelUp();
        }
    }


    /// <summary>
    /// The cursor is hidden first so that only the accessories branch shows it again. After the
    /// base index is set, slot 1 is requested and the stone count redrawn.
    /// </summary>
    public void IconPush()
    {
        cursor.alpha = 0;
        cursor.blocksRaycasts = false;

        switch (selectequip)
        {
            case SELECTEQUIP.WEPON:
            {
                CharToWepon();
                break;
            }
            case SELECTEQUIP.ARMOR:
            {
                CharToArmor();

                break;
            }
            case SELECTEQUIP.ACCESSORIES:
            {
                CharToAccess();
                break;
            }
        }

        showSelectInfo.SelectEquips(1);
        stoneText.text = Singleton<DataManager>.Instance.clientData.userInfo.Stone.ToString();
    }

    /// <summary>
    /// Weapon rows start at 61 for the hero and step by 10 per character, giving each character ten
    /// slots; SetTargetIndex also redraws those ten sprites and levels.
    /// </summary>
    private void CharToWepon()
    {
        switch (selectchar)
        {
            case SELECT.HERO:
            {
                showSelectInfo.SetTargetIndex(61);
                break;
            }
            case SELECT.SWORD:
            {
                showSelectInfo.SetTargetIndex(71);
                break;
            }
            case SELECT.SPEAR:
            {
                showSelectInfo.SetTargetIndex(81);
                break;
            }
            case SELECT.WITCH:
            {
                showSelectInfo.SetTargetIndex(91);
                break;
            }
        }
    }

    /// <summary>
    /// Armor rows start at the EqIndex armor bases, in the same character order.
    /// </summary>
    private void CharToArmor()
    {
        switch (selectchar)
        {
            case SELECT.HERO:
            {
                showSelectInfo.SetTargetIndex((int)EqIndex.HERO_ARMOR);
                break;
            }
            case SELECT.SWORD:
            {
                showSelectInfo.SetTargetIndex((int)EqIndex.SWORD_ARMOR);
                break;
            }
            case SELECT.SPEAR:
            {
                showSelectInfo.SetTargetIndex((int)EqIndex.SPEAR_ARMOR);
                break;
            }
            case SELECT.WITCH:
            {
                showSelectInfo.SetTargetIndex((int)EqIndex.WITCH_ARMOR);
                break;
            }
        }
    }

    /// <summary>
    /// Accessories are shared by all characters, so selectchar is ignored and only isAccessoriesAtk
    /// picks the row.
    /// </summary>
    private void CharToAccess()
    {
        cursor.alpha = 1f;
        cursor.blocksRaycasts = true;


        if (isAccessoriesAtk)
        {
            showSelectInfo.SetTargetIndex(1);
        }
        else
        {
            showSelectInfo.SetTargetIndex(11);
        }
    }

    /// <summary>
    /// アクセサリーの攻撃と防御アップをスイッチする
    /// </summary>
    public void AccessChange()
    {
        // IconPush then reloads the accessory row and asks for slot 1.
        isAccessoriesAtk = !isAccessoriesAtk;
        isChange = true;
        PlayTabSe();
        IconPush();
    }

    private void PlayTabSe()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
    }

    /// <summary>
    /// 装備を強化するメソッド
    /// </summary>
    public void LevelUp()
    {
        // SelectEquip.LevelUp raises the selected slot's level and redraws it; then one stone is
        // spent, the counter redrawn and the flash played. CheckStone grays the button when the
        // count reaches 0.
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.POWERUP);

        showSelectInfo.LevelUp();

        Singleton<DataManager>.Instance.clientData.userInfo.SubStone(1);
        stoneText.text = Singleton<DataManager>.Instance.clientData.userInfo.Stone.ToString("D");
        flashAnimator.SetTrigger("up");
        CheckStone();
    }

    /// <summary>
    /// A name other than Hero, Sword, Spear or Witch leaves selectchar unchanged, yet the icon is
    /// still whitened and the view reloaded.
    /// </summary>
    public void SelectCharactor(GameObject icon)
    {
        heroIcon.GetComponent<Image>().color = Color.gray;
        swordIcon.GetComponent<Image>().color = Color.gray;
        spearIcon.GetComponent<Image>().color = Color.gray;
        witchIcon.GetComponent<Image>().color = Color.gray;

        icon.GetComponent<Image>().color = Color.white;


        if (icon.name == "Hero")
        {
            selectchar = SELECT.HERO;
        }
        if (icon.name == "Sword")
        {
            selectchar = SELECT.SWORD;
        }
        if (icon.name == "Spear")
        {
            selectchar = SELECT.SPEAR;
        }
        if (icon.name == "Witch")
        {
            selectchar = SELECT.WITCH;
        }

        PlayTabSe();

        IconPush();
    }


    /// <summary>
    /// Unlike SelectCharactor, an unknown icon name returns before the sound and refresh, though
    /// the icon has already been whitened.
    /// </summary>
    public void SelectEquip(GameObject icon)
    {
        weponIcon.GetComponent<Image>().color = Color.gray;
        armorIcon.GetComponent<Image>().color = Color.gray;
        accessoriesIcon.GetComponent<Image>().color = Color.gray;

        icon.GetComponent<Image>().color = Color.white;

        if (icon.name == "Wepon")
        {
            selectequip = SELECTEQUIP.WEPON;
        }
        else if (icon.name == "Armor")
        {
            selectequip = SELECTEQUIP.ARMOR;
        }
        else if (icon.name == "Access")
        {
            selectequip = SELECTEQUIP.ACCESSORIES;
        }
        else
        {
            return;
        }

        PlayTabSe();

        IconPush();
    }
}
