// First equip index of each character's armor row.
public enum EqIndex
{
    HERO_ARMOR = 21,
    SWORD_ARMOR = 31,
    SPEAR_ARMOR = 41,
    WITCH_ARMOR = 51,
}
