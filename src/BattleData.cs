/*
 * Collects a battle's loot: potions, rubies, money and the count of non-money chests. The stage of
 * each chest goes into a ten-slot array. DropSet appends, DropGetStage reads and DropClear resets.
 */
using UnityEngine;

[System.Serializable]
public class BattleData
{

    // 戦利品に獲得した回復薬の数
    [SerializeField]
    private int potion;

    // 戦利品に獲得したルビーの数
    [SerializeField]
    private int ruby;

    // 戦利品に獲得したお金
    [SerializeField]
    private double maney;

    // 戦利品に獲得してきた宝箱の数
    [SerializeField]
    private int treasure;

    // お金以外の獲得した宝箱の数とどのステージで獲得したのかに使う
    [SerializeField]
    private int[] dropStage = new int[10];

    public int Potion
    {
        get { return potion; }
        set { potion = value; }
    }
    public int Ruby
    {
        get { return ruby; }
        set { ruby = value; }
    }
    public double Maney
    {
        get { return maney; }
        set { maney = value; }
    }

    public int Treasure
    {
        get { return treasure; }
        set { treasure = value; }
    }
    // お金以外の獲得した宝箱の数を増やす
    public void DropSet(int value)
    {
        // treasure is the write position, so it must be below 10 before the call. Setting Treasure
        // directly moves the next slot.
        dropStage[treasure] = value;
        treasure++;
    }
    // お金以外の獲得した宝箱の数データを受け取る
    public int DropGetStage(int value)
    {
        return dropStage[value];
    }
    // データリセット
    public void DropClear()
    {
        // Potion, Ruby and Maney keep their values.
        for (int i = 0; i < 10; i++)
        {
            dropStage[i] = 0;
        }

        treasure = 0;
    }
}
