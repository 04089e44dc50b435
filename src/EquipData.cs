/*
 * Describes one equipment entry with its level, name, rise value, price and the open and bought
 * flags. LevelUp raises the level, grows riseValue and saves the client's equips.
 */
using UnityEngine;
using System;

// 装備の情報
[System.Serializable]
public class EquipData
{
    public int level;
    public string name;
    public double riseValue;
    public double price;

    // どこまでクリアしたら買えるようになるか
    public bool isOpen;
    // 購入したか
    public bool isBuy;

    // 値段と装備の値を上げる
    public void LevelUp()
    {
        level++;

        // 1.1f is a float widened to double, so riseValue 100 becomes about 110.0000024. The level
        // is already raised, so on the early returns the level changes while riseValue does not.
        double newRise = riseValue * 1.1f;
        if (double.IsInfinity(newRise))
        {
            return;
        }
        if(newRise < 0)
        {
            DataManager.Instance.UserDataBreak();
            return;
        }

        riseValue = newRise;

        // Equips書き換え
        DataManager.Instance.clientData.Save(DataManager.Instance.clientData.equips);
    }
}
