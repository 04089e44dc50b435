/*
 * Shared detail panel for the shop tabs. The tab scripts fill its image and three text lines and
 * store a price through SetValue3 or SetItemInfo. The buy flow then calls CheckPrice or CheckRuby,
 * which deduct that stored price from gold or rubies and reset the panel on success. The price
 * field is the only state carried from selection to purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSelectEquip : MonoBehaviour
{

    [SerializeField]
    private Image tex;

    [SerializeField]
    private Text value1;

    [SerializeField]
    private Text value2;

    [SerializeField]
    private Text value3;

    [SerializeField]
    private GameObject button;

    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private Sprite Maney;

    [SerializeField]
    private Sprite Zeny;

    [SerializeField]
    private Sprite Ruby;

    /// <summary>
    /// Set by SetValue3 and SetItemInfo; InitTarget resets it to 0.
    /// </summary>
    private double price;
    public GameObject target;

    //金がたらないなら失敗
    public bool CheckPrice()
    {
        double nowManey = Singleton<DataManager>.Instance.clientData.userInfo.Maney;
        // Succeeds only when gold is strictly greater than the price rounded up, so equal gold
        // fails. For example, a price of 2.5 needs more than 3 gold and deducts 3.
        if (nowManey > System.Math.Ceiling (price))
        {

			price = System.Math.Ceiling (price);

            Singleton<DataManager>.Instance.clientData.userInfo.SubManey(price);
            InitTarget();
            return true;
        }
        return false;
    }
    public bool CheckRuby()
    {
        int nowmanery = Singleton<DataManager>.Instance.clientData.userInfo.Ruby;
        // The cast drops the fraction, and having exactly enough rubies is allowed. For example, a
        // price of 2.5 needs 2 rubies and deducts 2.
        if (nowmanery >= (int)price)
        {
            Singleton<DataManager>.Instance.clientData.userInfo.SubRuby((int)price);
            InitTarget();
            return true;
        }
        return false;
    }
    public void InitTarget()
    {
        Vector3 vec = transform.position;
        // Moves the marker to x 2000, keeping y and z from this panel's world position.
        vec.x = 2000;
        target.transform.localPosition = vec;
        SetImage(Singleton<DataManager>.Instance.clientData.equips.GetSprite(0));
        SetValue1("商品が\n選択されていません");
        SetValue2(string.Empty);
        SetValue3(0.0, string.Empty);
        // These calls must come after SetImage, which turns the button and icon back on.
        button.SetActive(false);
        icon.SetActive(false);
    }

    public void SetItemInfo(ShopInfo value,double price)
    {
        tex.sprite = value.tex;
        button.SetActive(true);
        icon.SetActive(true);
        value1.text = value.name;
        value2.text = value.SaleText;
        value3.text = value.Price;
        this.price = price;
    }

    public void SetImage(Sprite value)
    {
        tex.sprite = value;
        button.SetActive(true);
        icon.SetActive(true);
    }

    public void SetValue1(string value)
    {
        value1.text = value;
    }

    public void SetValue2(string value)
    {
        value2.text = value;
    }

    public void SetValue3(double valueprice, string value)
    {
        value3.text = value;
        this.price = valueprice;
    }


    public void SetManeySprite()
    {
        icon.GetComponent<Image>().sprite = Maney;
    }
    public void SetZenySprite()
    {
        icon.GetComponent<Image>().sprite = Zeny;
    }
    public void SetRubySprite()
    {
        icon.GetComponent<Image>().sprite = Ruby;
    }
}
