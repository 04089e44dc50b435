/*
 * Stores one character's weapon, armor and accessory numbers, each starting at 0.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEquip
{
    // 武器
    public int wepon = 0;

    // 防具
    public int armor = 0;

    // アクセサリ
    public int access = 0;
}
