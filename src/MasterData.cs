/*
 * Container for every master-data table, filled by DataManager.MasterDataLoad from one JSON asset
 * through JsonUtility. The constructor gives each table an empty instance, and each public field
 * name must match its key in that JSON.
 */
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class MasterData
{
    public CharactorTextData initCharData;
    public StageTextData initStageData;
    public EnemyTextData initEnemyData;
    public EquipTextData initEquipEtcData;
    public TreasureTextData initTresureData;
    public ChargesRubyTextData initChargesRubyData;
    public RubyShopTextData initRubyShopData;
    public AdvertisementTextData initAdvData;

    public MasterData()
    {
        initCharData = new CharactorTextData();
        initStageData = new StageTextData();
        initEnemyData = new EnemyTextData();
        initEquipEtcData = new EquipTextData();
        initTresureData = new TreasureTextData();
        initChargesRubyData=new ChargesRubyTextData();
        initRubyShopData=new RubyShopTextData();
        initAdvData=new AdvertisementTextData();
    }
}
