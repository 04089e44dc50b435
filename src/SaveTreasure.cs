/*
 * Keeps treasure-chest results across scene loads. It spawns chests, rolls each broken chest into
 * money, potion, ruby or stone, and records up to ten rewards plus the stages where money dropped.
 * Start reads the rates from DataManager's treasure data, and ResetTreasure clears the record.
 */
using UnityEngine;


public class SaveTreasure : Singleton<SaveTreasure>
{
	public int TreasureProbabirty;//宝出現率
	[SerializeField]
	private int[] GetTreasure;
	private int dropManeyCount;//お金を拾った回数
	[SerializeField]
	private int[] DropManeyStage;//お金が出た時のステージ
	private int maneyDrop;//お金（％）
	private int potionDrop;//ポーション（％）
	private int rubyDrop;//ルビー（％）
	private int stoneDrop;//ストーン（％）
	private RewardItem reward = new RewardItem();//報酬の種類
	public int count;//宝を拾った回数

	/// <summary>
	/// Only the first object tagged SaveTreasure survives scene changes. The arrays get ten slots
	/// of 0 until ResetTreasure fills them with NONE and -1.
	/// </summary>
	private void Awake()
	{
		GameObject[] saveTreasures = GameObject.FindGameObjectsWithTag("SaveTreasure");
		if (saveTreasures.Length > 1)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
		GetTreasure = new int[10];
		DropManeyStage = new int[10];
	}
	void Start () 
	{
        TreasureProbabirty = DataManager.Instance.masterData.initTresureData.FairyAppear;
        maneyDrop = DataManager.Instance.masterData.initTresureData.GoldPercent;
        potionDrop = DataManager.Instance.masterData.initTresureData.PotionPercent;
        rubyDrop = DataManager.Instance.masterData.initTresureData.RubyPercent;
        stoneDrop = DataManager.Instance.masterData.initTresureData.StonePercent;
	}

	void Update ()
	{
	    
	}
	//宝箱が出現
	public void Appear(int value,BoxCarry box)
	{
		// With a threshold of 5, value 3 spawns a chest and value 5 does not. No chest spawns once
		// ten rewards are stored.
		if (value >= TreasureProbabirty || count>9)
        {
            return;
        }
        else
        {
            Instantiate(box);
        }

	}
	//宝箱が破壊されたとき
	public void Drop()
	{
		// Past the tenth reward nothing is recorded, the money stages included.
		if (count > 9)
		{
			return;
		}
		// The roll of 0 to 99 is compared with cumulative percentages. With money 40, potion 30
		// and ruby 20, rolls 0-39 give money, 40-69 potion, 70-89 ruby and 90-99 stone.
		int rand = Random.Range(0, 100);
		if (rand < maneyDrop)
		{
			Reward(reward.MANEY);
			DropManeyStage[dropManeyCount] = DataManager.Instance.clientData.battleInfo.NumStage;
			dropManeyCount++;
		}
		else if (rand < maneyDrop + potionDrop)
		{
			Reward(reward.POTION);
		}
		else if (rand < maneyDrop + potionDrop + rubyDrop)
		{
			Reward(reward.RUBY);
		}
		else
		{
			Reward(reward.STONE);
		}
	}
	private void Reward(int reward)
	{
		// Rewards past the tenth are not recorded.
		if (count > 9)
		{
			return;
		}
		GetTreasure[count] = reward;
		count++;
	}
    // 先にリザルトでどのステージで入手したのかを表示する用(石以外)
	public int GetDropManey(int value)
	{
        if (dropManeyCount < value || value < 0)
        {
            Debug.Log("SaveTreasure cs 118 error");
        }
		return DropManeyStage[value];
	}
    // 各宝箱に詰められたアイテムを受け取る
	public int GetTreasureType(int value)
	{
		return GetTreasure[value];
	}
	public void ResetTreasure()
	{
		dropManeyCount = 0;
		count = 0;
		for (int i = 0; i < 10; i++)
		{
			GetTreasure[i] = reward.NONE;
			DropManeyStage[i] = -1;
		}
	}
}
