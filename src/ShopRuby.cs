/*
 * Drives the ruby tab of the town shop the same way as the item tab. A tapped index picks a
 * rubyInfo entry, sets TownShop.CheckTarget and fills the shared ShopSelectEquip panel. Showing
 * the tab also decides whether the offer icon appears.
 */
using UnityEngine;

public class ShopRuby : MonoBehaviour
{
    [SerializeField]
    private TownShop shopWin;

    [SerializeField]
    private ShopInfo[] rubyInfo;

    [SerializeField]
    private ShopSelectEquip selectInfo;

    [SerializeField]
    private GameObject noahIcon;


    private CanvasGroup canvas;

    private void Awake()
    {
        canvas = GetComponent<CanvasGroup>();
    }

    public void ShowCanvas()
    {
        // The icon appears only when both the reconnect flag and the offer flag are true; every
        // other case hides it.
        if (Singleton<NoahPassController>.Instance.Reconnect) {
            if (NoahUnity.Noah.Instance.GetOfferFlag()) {
                noahIcon.SetActive(true);
            }
            else {
                noahIcon.SetActive(false);
            }
        }
        else {
            noahIcon.SetActive(false);
        }
        canvas.alpha = 1.0f;
        canvas.blocksRaycasts = true;
    }

    public void HideCanvas()
    {
        noahIcon.SetActive(false);
        canvas.alpha = 0.0f;
        canvas.blocksRaycasts = false;
    }

    //使われているitemに合わせて入っている値の整たり
    public void SetRubyInfo(int value)
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        shopWin.CheckTarget = value;
        selectInfo.SetImage(rubyInfo[value].tex);
        selectInfo.SetValue1(rubyInfo[value].name);
        selectInfo.SetValue2(rubyInfo[value].SaleText);
        // Price must be numeric text. The same text is shown, and its parsed value becomes the
        // panel's stored price.
        selectInfo.SetValue3(System.Double.Parse(rubyInfo[value].Price), rubyInfo[value].Price);
    }

    public void TargeSet(GameObject obj)
    {
        Vector3 vec = obj.transform.localPosition;
        vec.y += shopWin.OffSetTargetPosY;

        selectInfo.target.transform.localPosition = vec;
    }

    /// <summary>
    /// Unlike TargeSet, this places the marker at the slot's own position with no vertical offset.
    /// </summary>
    public void TargetBattleSet(GameObject obj)
    {
        Vector3 vec = obj.transform.localPosition;
        selectInfo.target.transform.localPosition = vec;
    }
}
