/*
 * Drives the weapon tab of the town shop. It has four pages, one per character, and each page
 * shows ten equipment slots starting at a fixed base index: 61, 71, 81 or 91. ChangeLeft and
 * ChangeRight cycle through the pages with wraparound and refresh both the slot sprites and the
 * detail panel. A tapped slot's GameObject name is read as a 1-based slot number and turned into
 * an absolute equipment index. That index fills a reused ShopInfo, which is handed with the price
 * to ShopSelectEquip.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWepon : MonoBehaviour
{
    private enum SELECT
    {
        HERO = 0,
        SWORD,
        SPEAR,
        WITCH
    };

    [SerializeField]
    private TownShop shopWin;

    [SerializeField]
    private Image[] image;

    [SerializeField]
    private GameObject[] BuyImage;

    private SELECT select;

    /// <summary>
    /// A single instance created in Awake and overwritten on every WeponInfoSet.
    /// </summary>
    private ShopInfo shopInfo;

    [SerializeField]
    private ShopSelectEquip selectInfo;

    private CanvasGroup canvas;

    /// <summary>
    /// Base equipment index of the page currently shown, set by SetSprite.
    /// </summary>
    private int indexNum;

    /// <summary>
    /// 1-based slot number of the last tapped slot; it stays 0 until a slot is tapped.
    /// </summary>
    private int nowTarget;

    private int TargetInfoIndex;

    private void Awake()
    {
        canvas = GetComponent<CanvasGroup>();
        shopInfo = new ShopInfo();
        select = SELECT.HERO;
        WeponTexSet();
    }

    public void ShowCanvas()
    {
        canvas.alpha = 1.0f;
        canvas.blocksRaycasts = true;
        select = SELECT.HERO;
    }
    public void HideCanvas()
    {
        canvas.alpha = 0.0f;
        canvas.blocksRaycasts = false;
    }

    public void SetSprite(int value)
    {
        indexNum = value;
        // Fills exactly ten slots, so image and BuyImage need at least ten entries each. Slot i
        // shows equipment value + i and that item's bought marker.
        for (int i = 0; i < 10; ++i)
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


    public void ChangeRight()
    {
        if (select == SELECT.WITCH)
        {
            select = SELECT.HERO;
        }
        else
        {
            select ++;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
        WeponTexSet();
        WeponInfoSet();
    }
    public void ChangeLeft()
    {
        if (select == SELECT.HERO)
        {
            select = SELECT.WITCH;
        }
        else
        {
            select --;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
        WeponTexSet();
        WeponInfoSet();
    }
    public void WeponTexSet()
    {
        switch (select)
        {
            case SELECT.HERO:
                SetSprite(61);
                break;
            case SELECT.SWORD:
                SetSprite(71);
                break;
            case SELECT.SPEAR:
                SetSprite(81);
                break;
            case SELECT.WITCH:
                SetSprite(91);
                break;
        }
    }

    public void TargeSet(GameObject obj)
    {
        // Refreshes indexNum for the current page before the slot name is mapped to an index.
        WeponTexSet();
        // A slot whose equipment is not open is ignored, and the current selection stays as it
        // was.
        if (!Singleton<DataManager>.Instance.clientData.equips.GetIsOpen(indexNum + (int.Parse(obj.name) - 1)))
        {
            return;
        }
        nowTarget = int.Parse(obj.name);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        Vector3 vec = obj.transform.localPosition;
        vec.y += shopWin.OffSetTargetPosY;
        selectInfo.target.transform.localPosition = vec;

        nowTarget = int.Parse(obj.name);
        WeponInfoSet();
    }

    public void WeponInfoSet()
    {
        // Before a slot is tapped (nowTarget 0) no offer is picked, so the panel shows none.
        if (nowTarget == 0)
        {
            selectInfo.InitTarget();
            return;
        }
        // Example: on the SPEAR page (base 81), slot "3" gives 81 + 2 = 83. nowTarget is kept
        // across page changes, so the slot at the same position on the new page is shown.
        TargetInfoIndex = indexNum + (nowTarget - 1);
        shopWin.CheckTarget = TargetInfoIndex;
        shopInfo.tex = Singleton<DataManager>.Instance.clientData.equips.GetShopSprite(TargetInfoIndex);
        shopInfo.name = Singleton<DataManager>.Instance.clientData.equips.GetName(TargetInfoIndex);
        double nowRise = Singleton<DataManager>.Instance.clientData.equips.GetEquipsRise(TargetInfoIndex);
        // The "#" format rounds to a whole number, so 12.6 shows as 13.
        shopInfo.SaleText = "攻撃力" + nowRise.ToString("#") + "%アップ";
        double price = Singleton<DataManager>.Instance.clientData.equips.GetPrice(TargetInfoIndex);
        shopInfo.Price = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(price);
        selectInfo.SetItemInfo(shopInfo, price);
    }

    /// <summary>
    /// Returns 0 until WeponInfoSet has run after a slot was tapped.
    /// </summary>
    public int GetTargeIndex()
    {
        return TargetInfoIndex;
    }

}
