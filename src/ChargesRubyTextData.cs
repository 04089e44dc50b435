using UnityEngine;

[System.Serializable]
public class ChargesRubyTextData
{
    // ルビーチャージする時のテキストデータ
    [SerializeField]
    private ChargeRubyItem[] r_item;

    /// <summary>
    /// Returns the entry at value unchecked, so an index outside r_item throws.
    /// </summary>
    public ChargeRubyItem r_Items(int value)
    {
        return r_item[value];
    }

    // jsonから作れるように
    [System.Serializable]
    public class ChargeRubyItem
    {
        /// <summary>
        /// Public fields, so serialization can fill Num and Price.
        /// </summary>
        public int Num;
        public int Price;
    }
}
