/*
 * Fills the accessory shop page with ten offers from one of two rows: attack from index 1 or
 * health from 11. It marks bought offers and shows details for the tapped one. isAtk picks the row
 * and indexNum holds its base. nowTarget is the tapped slot, and TargetInfoIndex equals indexNum +
 * nowTarget - 1; that value goes to TownShop as CheckTarget and is read back by GetTargeIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopAccessories : MonoBehaviour
{

    [SerializeField]
    private TownShop shopWin;
    [SerializeField]
    private Image[] image;
    [SerializeField]
    private GameObject[] BuyImage;

    /// <summary>
    /// One ShopInfo is reused and overwritten for every selection before being passed to the panel.
    /// </summary>
    private ShopInfo shopInfo;

    [SerializeField]
    private ShopSelectEquip selectInfo;

    private CanvasGroup canvas;
    private int indexNum;
    private int nowTarget;
    private int TargetInfoIndex;
    private bool isAtk = true;

    void Awake()
    {
        canvas = GetComponent<CanvasGroup>();
        shopInfo = new ShopInfo();
        AccessTexSet();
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
        AccessTexSet();
    }
    /// <summary>
    /// Slot i shows equipment value + i, with its marker on when bought; image and BuyImage need
    /// ten entries.
    /// </summary>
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

    /// <summary>
    /// With only two rows, both directions toggle isAtk. The slot number stays, so the panel shows
    /// the same slot in the other row.
    /// </summary>
    public void ChangeRight()
    {
        isAtk = !isAtk;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
        AccessTexSet();
        AccessInfoSet();
    }

    public void ChangeLeft()
    {
        isAtk = !isAtk;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.TAB);
        AccessTexSet();
        AccessInfoSet();
    }

    public void AccessTexSet()
    {
        if (isAtk)
        {
            SetSprite(1);
        }
        else
        {
            SetSprite(11);
        }
    }

    /// <summary>
    /// The tapped object's name must be its slot number, or int.Parse throws. AccessTexSet runs
    /// first so indexNum matches isAtk before the open check.
    /// </summary>
    public void TargeSet(GameObject obj)
    {
        AccessTexSet();

        if (false == Singleton<DataManager>.Instance.clientData.equips.GetIsOpen(indexNum + int.Parse(obj.name) - 1))
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        nowTarget = int.Parse(obj.name);
        Vector3 pos = obj.transform.localPosition;

        // The marker sits at the slot, shifted by the shop's shared vertical offset.
        pos.y += shopWin.OffSetTargetPosY;

        selectInfo.target.transform.localPosition = pos;

        nowTarget = int.Parse(obj.name);

        AccessInfoSet();
    }

    public void AccessInfoSet()
    {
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

        if (isAtk)
        {
            // The "#" format rounds to a whole number, e.g. 12.6 gives "13", and prints nothing
            // for 0.
            shopInfo.SaleText = "攻撃力" + rise.ToString("#") + "%アップ";
        }
        else
        {
            shopInfo.SaleText = "体力" + rise.ToString("#") + "%アップ";
        }

        double price = Singleton<DataManager>.Instance.clientData.equips.GetPrice(TargetInfoIndex);

        shopInfo.Price = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(price);
        //ショップ情報を渡す
        selectInfo.SetItemInfo(shopInfo, price);
    }

    /// <summary>
    /// Returns the last computed index, which keeps its old value until a slot has been picked.
    /// </summary>
    public int GetTargeIndex()
    {
        return TargetInfoIndex;
    }
}
