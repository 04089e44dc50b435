/*
 * Builds the five Ruby pack entries from master data and shows the selected one in a
 * ShopSelectEquip panel. Awake fills each entry with a sprite, price, name and sale label taken
 * from matching indices. SetRubyInfo displays one entry and records its index in targetIndex,
 * which the continue dialog reads to choose what to buy and credit.
 */
using UnityEngine;

public class ContinueRubyInfo : MonoBehaviour
{

    [SerializeField] private ShopInfo[] rubyInfo;
    public int targetIndex;
    [SerializeField] private Sprite[] rubytex;
    [SerializeField] private ShopSelectEquip selectInfo;
    string rubyFrontText = "ルビー";
    string rubyBackText = "個パック";
    /// <summary>
    /// Index i labels pack i, and pack 0 has no sale text.
    /// </summary>
    string[] saleText = { string.Empty,"5個お得!!","15個お得!!", "35個お得!!", "90個お得!!" };

    void Awake()
    {
        rubyInfo = new ShopInfo[5];
        // Requires rubytex and the master data to provide at least five items each.
        for(int i=0; i<5; i++)
        {
            rubyInfo[i] = new ShopInfo();
            rubyInfo[i].tex = rubytex[i];
            rubyInfo[i].Price = Singleton<DataManager>.Instance.masterData.initChargesRubyData.r_Items(i).Price.ToString();
            rubyInfo[i].name = rubyFrontText + Singleton<DataManager>.Instance.masterData.initChargesRubyData.r_Items(i).Num.ToString() +rubyBackText;
            rubyInfo[i].SaleText = saleText[i];
        }
    }


    

    public void SelectSoundSet()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
    }
    public void SetRubyInfo(int value)
    {


        selectInfo.SetImage(rubyInfo[value].tex);
        selectInfo.SetValue1(rubyInfo[value].name);
        selectInfo.SetValue2(rubyInfo[value].SaleText);
        targetIndex = value;
        // Price is kept as a string and parsed back to a double for the panel.
        selectInfo.SetValue3(double.Parse(rubyInfo[value].Price),rubyInfo[value].Price);

    }
    /// <summary>
    /// Unlike TargetBattleSet, this version raises the marker 30 units above the target.
    /// </summary>
    public void TargeSet(GameObject obj)
    {
        var pos = obj.transform.localPosition;
        pos.y += 30.0f;
        selectInfo.target.transform.localPosition = pos;
    }
    public void TargetBattleSet(GameObject obj)
    {
        var pos = obj.transform.localPosition;
        selectInfo.target.transform.localPosition = pos;
    }
}
