/*
 * Holds the player's saved potions, rubies, stones, money, stage limit and lifetime statistics,
 * with checks against bad values. Additions stop at int.MaxValue. A subtraction that would go
 * negative calls DataManager.Instance.UserDataBreak and changes nothing, and the setters reject
 * values below their minimum in the same way.
 */
using UnityEngine;

// ユーザーデータのクラス
[System.Serializable]
public class UserInfo
{
    // ポーションの数
    [SerializeField]
    private int potion;

    // ルビーの数
    [SerializeField]
    private int ruby;

    // ストーンの数
    [SerializeField]
    private int stone;

    // お金
    [SerializeField]
    private double maney;

    // 足切り数
    [SerializeField]
    private int maxStage;

    // 累計手に入れたお金
    [SerializeField]
    private double totalManey;

    // 累計宝箱獲得数
    [SerializeField]
    private int totalTreasure;

    // 累計クリアステージ数
    [SerializeField]
    private int totalClearStage;

    // 累計討伐数
    [SerializeField]
    private int totalKillMonster;

    // 累計プレイ回数
    [SerializeField]
    private int playDay;

    /// <summary>
    /// This public setter skips the checks in AddPotion and SubPotion. Ruby, Stone and Maney are
    /// read-only.
    /// </summary>
    public int Potion
    {
        get { return potion; }
        set { potion = value; }
    }
    // ポーションの数を増やす
    public void AddPotion(int value)
    {
        int temp;
        try
        {
            // checked turns an overflow into an exception, which is caught below to cap the count.
            // A count of int.MaxValue - 1 plus 5 becomes int.MaxValue.
            temp = checked(potion + value);
        }
        catch (System.OverflowException)
        {
            temp = int.MaxValue;
        }
        potion = temp;
    }
    // ポーションの数を減らす
    public void SubPotion(int value)
    {
        // With 3 potions, SubPotion(5) calls UserDataBreak and leaves the count at 3. Subtracting
        // exactly the count leaves 0.
        if (potion - value < 0)
        {
            Debug.Log(potion);
            DataManager.Instance.UserDataBreak();
        }
        else
        {
            potion -= value;
        }
    }

    // ルビーの数
    public int Ruby
    {
        get { return ruby; }
    }
    // ルビーの数を増やす
    public void AddRuby(int value)
    {
        int temp;
        try
        {
            temp = checked(ruby + value);
        }
        catch (System.OverflowException)
        {
            temp = int.MaxValue;
        }
        ruby = temp;
    }
    // ルビーの数を減らす
    public void SubRuby(int value)
    {
        if (ruby - value < 0)
        {
            DataManager.Instance.UserDataBreak();
        }
        else
        {
            ruby -= value;
        }
    }

    // ストーンの数
    public int Stone
    {
        get { return stone; }
    }
    // ストーンの数を増やす
    public void AddStone(int value)
    {
        int temp;
        try
        {
            temp = checked(stone + value);
        }
        catch (System.OverflowException)
        {
            temp = int.MaxValue;
        }
        stone = temp;
    }
    // ストーンの数を減らす
    public void SubStone(int value)
    {
        if (stone - value < 0)
        {
            DataManager.Instance.UserDataBreak();
        }
        else
        {
            stone -= value;
        }
    }



    // お金
    public double Maney
    {
        get { return maney; }
    }
    // お金を増やす
    public void AddManey(double value)
    {
        // A sum that would reach infinity is logged and skipped, and neither maney nor the total
        // changes.
        if (double.IsInfinity(maney + value))
        {
            Debug.Log(maney);
            return;
        }

        // The total is updated on the userInfo held by DataManager's clientData, before maney. If
        // the total would drop below 0, UserDataBreak runs there and maney still changes.
        DataManager.Instance.clientData.userInfo.TotalManey += value;
        maney += value;
    }
    // お金を減らす
    public void SubManey(double value)
    {
        // Spending the exact balance is allowed and leaves 0.
        if (maney - value < 0)
        {

            DataManager.Instance.UserDataBreak();
        }
        else
        {
            maney -= value;
        }
    }

    // ステージの足切りの値
    public int MaxStage
    {
        get { return maxStage; }
        set
        {
            // The stage limit starts at 1. A value of 0 or less triggers UserDataBreak and keeps
            // the old value.
            if (value < 1)
            {
                DataManager.Instance.UserDataBreak();
                return;
            }
            maxStage = value;
        }
    }

    // 累計合計獲得金(統計用)
    public double TotalManey
    {
        get { return totalManey; }
        set
        {
            // The statistic setters below follow the same rule: a negative value triggers
            // UserDataBreak and the stored value is kept.
            if (value < 0)
            {
                DataManager.Instance.UserDataBreak();
                return;
            }
            totalManey = value;
        }
    }

    // 累計宝箱獲得数(統計用)
    public int TotalTreasure
    {
        get { return totalTreasure; }
        set
        {
            if (value < 0)
            {
                DataManager.Instance.UserDataBreak();
                return;
            }
            totalTreasure = value;
        }
    }

    // 累計クリアステージ数
    public int TotalClearStage
    {
        get { return totalClearStage; }
        set
        {
            if (value < 0)
            {
                DataManager.Instance.UserDataBreak();
                return;
            }
            totalClearStage = value;
        }
    }

    // 累計討伐数(統計用)
    public int TotalKillMonster
    {
        get { return totalKillMonster; }
        set
        {
            if (value < 0)
            {
                DataManager.Instance.UserDataBreak();
                return;
            }
            totalKillMonster = value;
        }
    }

    // 累計プレイ回数
    public int PlayDay
    {
        get { return playDay; }
        set
        {
            if (value < 0)
            {
                DataManager.Instance.UserDataBreak();
                return;
            }
            playDay = value;
        }
    }
}
