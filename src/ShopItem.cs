/*
 * Drives the item tab of the town shop. A tapped slot index picks a ShopInfo entry, records it on
 * the TownShop as CheckTarget, and pushes the entry's image, name, description and price into the
 * shared ShopSelectEquip panel. Entries 7 to 9 also get a gold amount put before the description,
 * scaled by the player's furthest stage. TargeSet moves the panel's selection marker over the
 * tapped slot. Awake must run before ShowCanvas or HideCanvas, which only toggle the CanvasGroup.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    [SerializeField]
    private TownShop shopWin;

    [SerializeField]
    private ShopInfo[] shopInfo;

    [SerializeField]
    private ShopSelectEquip selectInfo;

    private CanvasGroup canvas;

    private void Awake()
    {
        canvas = GetComponent<CanvasGroup>();
    }

    public void ShowCanvas()
    {
        canvas.alpha = 1.0f;
        canvas.blocksRaycasts = true;
    }

    public void HideCanvas()
    {
        canvas.alpha = 0.0f;
        canvas.blocksRaycasts = false;
    }

    //使われているitemに合わせて入っている値の整たり
    public void SetItemInfo(int value)
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        shopWin.CheckTarget = value;
        selectInfo.SetImage(shopInfo[value].tex);
        selectInfo.SetValue1(shopInfo[value].name);
        string goldText;
        switch (value)
        {
            case 7:
                goldText = GetManey(Singleton<DataManager>.Instance.masterData.initRubyShopData.GoldA);
                break;
            case 8:
                goldText = GetManey(Singleton<DataManager>.Instance.masterData.initRubyShopData.GoldB);
                break;
            case 9:
                goldText = GetManey(Singleton<DataManager>.Instance.masterData.initRubyShopData.GoldC);
                break;
            default:
                goldText = string.Empty;
                break;
        }

        selectInfo.SetValue2(goldText + shopInfo[value].SaleText);
        selectInfo.SetValue3(System.Double.Parse(shopInfo[value].Price), shopInfo[value].Price);
    }

    /// <summary>
    /// 今までプレイしたステージ数によって価格を高くする
    /// </summary>
    string GetManey(double value)
    {
        double reachingStageMax = Singleton<DataManager>.Instance.clientData.userInfo.MaxStage;

        // Example: base 10, AdjustGold 1.5 and MaxStage 3 give 10 × 3.375 = 33.75, which rounds up
        // to 34.
        value = System.Math.Ceiling(value * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initRubyShopData.AdjustGold, reachingStageMax));
        return "お金を" + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
    }

    public void TargeSet(GameObject obj)
    {
        Vector3 vec = obj.transform.localPosition;
        vec.y += shopWin.OffSetTargetPosY;

        selectInfo.target.transform.localPosition = vec;
    }
}
