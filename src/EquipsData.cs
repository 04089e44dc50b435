/*
 * Holds the 101 equipment entries and their sprites. CheckEquipOpen opens entries by comparing the
 * player's MaxStage with the unlock grades, and each sprite is loaded from Resources only when it
 * is first requested. EquipSpriteInit must run before any sprite getter, because it creates the
 * sprite and path arrays.
 */
using UnityEngine;

// 装備データのクラス
[System.Serializable]
public class EquipsData
{
    // 101の要素数(0ははじまり)
    [SerializeField]
    private EquipData[] Bank;
    private Sprite[] EquipSprites;
    // スプライト読み込み先ディレクトリ
    private string[] EquipSpritePaths;
    public EquipsData()
    {
        // A fresh instance holds 101 null references. The entries come from serialization or
        // SetData.
        Bank = new EquipData[101];
    }
    public EquipData[] GetBank()
    {
        return Bank;
    }
    // レベル解放の条件をクリアしてないかどうか
    public void CheckEquipOpen()
    {
        int CurrentStage = DataManager.Instance.clientData.userInfo.MaxStage;
        // Grade i-1 opens entries i, i+10 and so on up to i+90, so index 0 is never opened. With
        // Grade(2) = 30 and MaxStage 35, entries 3, 13 ... 93 open. Entries are opened here and
        // never closed.
        for (int i = 1; i < 11; i++)
        {
            // 装備の開放ステージ
            int openStage = DataManager.Instance.masterData.initEquipEtcData.Grade(i - 1);

            if (CurrentStage >= openStage)
            {
                Bank[i].isOpen = true;
                Bank[i + 10].isOpen = true;
                Bank[i + 20].isOpen = true;
                Bank[i + 30].isOpen = true;
                Bank[i + 40].isOpen = true;
                Bank[i + 50].isOpen = true;
                Bank[i + 60].isOpen = true;
                Bank[i + 70].isOpen = true;
                Bank[i + 80].isOpen = true;
                Bank[i + 90].isOpen = true;
            }
        }
    }
    public void EquipSpriteUnload()
    {
        // The slots are nulled but the array keeps its length. EquipSpriteInit therefore keeps
        // returning early, and the paths stay valid for reloading.
        for (int i = 0; i < EquipSprites.Length; ++i)
        {
            Resources.UnloadAsset(EquipSprites[i]);
            EquipSprites[i] = null;
        }
    }
    public void EquipSpriteLoad(int index)
    {
        if (EquipSprites[index] == null)
        {
            EquipSprites[index] = Resources.Load<Sprite>(EquipSpritePaths[index]);
        }
    }
    public void EquipSpriteInit()
    {
        // Runs only once, since an array with entries means the paths already exist.
        if (EquipSprites != null)
        {
            if (EquipSprites.Length > 0)
            {
                return;
            }
        }
        // スプライト初期化
        EquipSprites = Resources.LoadAll<Sprite>("Equip");
        EquipSpritePaths = new string[EquipSprites.Length];
        // スプライト参照の解放 
        for (int i = 0; i < EquipSprites.Length; ++i)
        {
            EquipSpritePaths[i] = "Equip/" + EquipSprites[i].name;
            Resources.UnloadAsset(EquipSprites[i]);
            EquipSprites[i] = null;
        }
    }
    // 読み込んだデータを引っ張ってきて当てはめる作業
    public void GetEquipData(int Number, ref int levelValue, ref string nameValue, ref double upValue)
    {
        levelValue = Bank[Number].level;
        nameValue = Bank[Number].name;
        upValue = Bank[Number].riseValue;
    }

    public double GetEquipsRise(int value)
    {

        return Bank[value].riseValue;
    }

    // ショップ用のスプライト
    public Sprite GetShopSprite(int value)
    {
        int SpriteNumber;
        // An entry that is not yet open shows sprite 0 in place of its own.
        if (Bank[value].isOpen == true)
        {
            SpriteNumber = value;
        }
        else
        {
            SpriteNumber = 0;
        }
        EquipSpriteLoad(SpriteNumber);
        return EquipSprites[SpriteNumber];
    }

    // 装備の変更
    public Sprite GetEquipChangeSprite(int value)
    {
        int SpriteNumber;
        // An entry that has not been bought shows sprite 0.
        if (Bank[value].isBuy == true)
        {
            SpriteNumber = value;
        }
        else
        {
            SpriteNumber = 0;
        }
        EquipSpriteLoad(SpriteNumber);
        return EquipSprites[SpriteNumber];
    }

    public EquipData GetData(int value)
    {
        return Bank[value];
    }

    public void SetData(int value, EquipData valuedate)
    {
        Bank[value] = valuedate;
    }

    /// <summary>
    /// The sprite index matches the Bank index, so sprite n is shown for Bank[n].
    /// </summary>
    public Sprite GetSprite(int value)
    {
        EquipSpriteLoad(value);
        return EquipSprites[value];
    }
    public int GetLevel(int value)
    {
        return Bank[value].level;
    }
    public string GetName(int value)
    {
        return Bank[value].name;
    }
    public double GetPrice(int value)
    {
        return Bank[value].price;
    }
    public bool GetIsOpen(int value)
    {
        return Bank[value].isOpen;
    }
    public bool GetIsBuy(int value)
    {
        return Bank[value].isBuy;
    }
    public void SetIsBuy(int value)
    {
        Bank[value].isBuy = true;
    }
    public void EquipsLevelUp(int value)
    {
        Bank[value].LevelUp();
    }
}
