/*
 * Fills the armor shop page with ten offers for one of four characters, marks bought ones and
 * shows details for the tapped offer. select picks the character, and ArmorTexSet turns it into
 * that character's EqIndex armor base and refreshes the slots. TargeSet and ArmorInfoSet compute
 * TargetInfoIndex as indexNum + nowTarget - 1, pass it to TownShop as CheckTarget and fill the
 * detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopArmor : MonoBehaviour {
    [SerializeField]
    private TownShop shopWin;
    [SerializeField]
    private Image[] image;
    [SerializeField]
    private GameObject[] BuyImage;

    private enum SELECT
    {
        HERO,
        SWORD,
        SPEAR,
        WITCH,
    }

    private SELECT select;
    private ShopInfo shopInfo;

    [SerializeField]
    private ShopSelectEquip selectInfo;

    /// <summary>
    /// Set in the inspector; the accessory page instead fetches its own CanvasGroup.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvas;

    /// <summary>
    /// indexNum is the armor base of the shown character. nowTarget is the tapped 1-based slot and
    /// stays 0 until a slot is tapped.
    /// </summary>
    private int indexNum;
    private int nowTarget;
    private int TargetInfoIndex;


    void Awake()
    {
        shopInfo = new ShopInfo();
        select = SELECT.HERO;
        //指定した武器の画像を設定
        ArmorTexSet();
    }

    public void ShowCanvas()
    {
        canvas.alpha = 1;
        canvas.blocksRaycasts = true;
    }

    public void HideCanvas()
    {
        canvas.alpha = 0;
        canvas.blocksRaycasts = false;
    }

    void Start()
    {
        for (int i = 0; i < 10; i++)
        {
            BuyImage[i].SetActive(false);
        }
        BuyImage[0].SetActive(true);
        // The markers are set again from the saved data.
        ArmorTexSet();
    }
    /// <summary>
    /// 指定した武器の情報を指定した数から埋める
    /// <para>indexNum以下の情報から埋めるので、注意すること！ </para>
    /// </summary>
    /// <param name="value">スプライトの開始位置</param>
    public void SetSprite(int value)
    {
        indexNum = value;

        for (int i = 0; i < 10; i++)
        {
            image[i].sprite = Singleton<DataManager>.Instance.clientData.equips.GetShopSprite(value + i);
            if (Singleton<DataManager>.Instance.clientData.equips.GetIsBuy(value + i))
            {
                BuyImage[i].SetActive(true);
            }
            else
            {
                BuyImage[i].SetActive(false);
            }
        }
    }

    //右方向
    public void ChangeRight()
	{
        // Steps through the four characters in enum order and wraps from WITCH to HERO. nowTarget
        // is kept, so the same slot of the next character is shown.
        if (select == SELECT.WITCH)
        {
            select = SELECT.HERO;
        }
        else
        {
            select++;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
        //指定した武器の画像を設定
        ArmorTexSet();
        ArmorInfoSet();
	}

    //左方向
	public void ChangeLeft()
	{
        // Goes the other way, wrapping from HERO to WITCH.
        if (select == SELECT.HERO)
        {
            select = SELECT.WITCH;
        }
        else
        {
            select--;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
        //指定した武器の画像を設定
        ArmorTexSet();
        ArmorInfoSet();
	}

    /// <summary>
    /// 選択中武器の情報を埋める
    /// </summary>
    public void ArmorTexSet()
    {
        // The default branch leaves indexNum unchanged.
        switch (select)
        {
            case SELECT.HERO:
                {
                    SetSprite((int)EqIndex.HERO_ARMOR);
                    break;
                }
            case SELECT.SWORD:
                {
                    SetSprite((int)EqIndex.SWORD_ARMOR);
                    break;
                }
            case SELECT.SPEAR:
                {
                    SetSprite((int)EqIndex.SPEAR_ARMOR);
                    break;
                }
            case SELECT.WITCH:
                {
                    SetSprite((int)EqIndex.WITCH_ARMOR);
                    break;
                }
            default:
                break;
        }
    }

    public void TargeSet(GameObject obj)
    {
        // indexNum comes from the last ArmorTexSet, which every character change calls. obj.name
        // must parse as the slot number.
        if (false == Singleton<DataManager>.Instance.clientData.equips.GetIsOpen(indexNum + int.Parse(obj.name) - 1))
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        nowTarget = int.Parse(obj.name);
        Vector3 pos = obj.transform.localPosition;

        pos.y += shopWin.OffSetTargetPosY;

        selectInfo.target.transform.localPosition = pos;
        nowTarget = int.Parse(obj.name);
        ArmorInfoSet();
    }
    public void ArmorInfoSet()
    {
        // Refreshes the slots so indexNum matches select before the index is computed; slot 3 then
        // gives the character's armor base + 2.
        ArmorTexSet();
        // Before a slot is tapped (nowTarget 0) no offer is picked, so the panel shows none.
        if (nowTarget == 0)
        {
            selectInfo.InitTarget();
            return;
        }
        TargetInfoIndex = indexNum + nowTarget - 1;
        //現在のターゲットを設定
        shopWin.CheckTarget = TargetInfoIndex;
        shopInfo.tex = Singleton<DataManager>.Instance.clientData.equips.GetShopSprite(TargetInfoIndex);
        shopInfo.name = Singleton<DataManager>.Instance.clientData.equips.GetName(TargetInfoIndex);
        double rise = Singleton<DataManager>.Instance.clientData.equips.GetEquipsRise(TargetInfoIndex);
        // Armor offers always read as health. "#" rounds the rise to a whole number and prints
        // nothing for 0.
        shopInfo.SaleText = "体力" + rise.ToString("#") + "%アップ";
        double price = Singleton<DataManager>.Instance.clientData.equips.GetPrice(TargetInfoIndex);

        shopInfo.Price = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(price);
        //ショップ情報を渡す
        selectInfo.SetItemInfo(shopInfo, price);
    }

    /// <summary>
    /// Returns the last index computed by ArmorInfoSet; before any tap it keeps its default.
    /// </summary>
    public int GetTargeIndex()
    {
        return TargetInfoIndex;
    }
}
