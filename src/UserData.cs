/*
 * Holds a player's progress, item counts and lifetime totals, with add and subtract helpers and
 * some per-battle values. The parameterless constructor gives the eleven serialized fields their
 * defaults, and the copy constructor copies them. The remaining fields are not serialized.
 */
using UnityEngine;

[System.Serializable]
public class UserData
{
    [SerializeField]
    private int maxStage;
    [SerializeField]
    private int potion;
    [SerializeField]
    private int ruby;
    [SerializeField]
    private int stone;
    [SerializeField]
    private double maney;
    [SerializeField]
    private int reachinStage;
    [SerializeField]
    private double totalManey;
    [SerializeField]
    private int totalClearStage;
    [SerializeField]
    private int totalKillMonster;
    [SerializeField]
    private int totalTreasure;
    [SerializeField]
    private int playDay;

    public int MaxStage
    {
        get{ return maxStage; }
        set{ maxStage=value; }
    }
    public int Potion
    {
        get{ return potion; }
        set{ potion=value; }
    }
    public int Ruby
    {
        get{ return ruby; }
        set{ ruby=value; }
    }
    public int Stone
    {
        get{ return stone; }
        set{ stone=value; }
    }
    public double Maney
    {
        get{ return maney; }
        set{ maney=value; }
    }
    public int ReachingStage
    {
        get{ return reachinStage; }
        set{ reachinStage=value; }
    }
    public double TotalManey
    {
        get{ return totalManey; }
        set{ totalManey=value; }
    }
    public int TotalClearStage
    {
        get{ return totalClearStage; }
        set{ totalClearStage=value; }
    }
    public int TotalKillMonster
    {
        get{ return totalKillMonster; }
        set{ totalKillMonster=value; }
    }
    public int TotalTreasure
    {
        get{ return totalTreasure; }
        set{ totalTreasure=value; }
    }
    public int PlayDay
    {
        get{ return playDay; }
        set{ playDay=value; }
    }
    public UserData()
    {
        // A new player starts at stage 1 with 1000 money and every count at zero.
        MaxStage=1;
        Potion=0;
        Stone=0;
        Ruby=0;
        Maney=1000;
        ReachingStage=0;
        TotalManey=0;
        TotalClearStage=0;
        TotalKillMonster=0;
        TotalTreasure=0;
        PlayDay=0;
    }
    /// <summary>
    /// Copies only the eleven serialized values. NumStage, NumTreasure and Alldead take their field
    /// defaults, so NumStage is 1.
    /// </summary>
    public UserData(UserData value)
    {
        MaxStage=value.MaxStage;
        Potion=value.Potion;
        Stone=value.Stone;
        Ruby=value.Ruby;
        Maney=value.Maney;
        ReachingStage=value.ReachingStage;
        TotalManey=value.TotalManey;
        TotalClearStage=value.TotalClearStage;
        TotalKillMonster=value.TotalKillMonster;
        TotalTreasure=value.TotalTreasure;
        PlayDay=value.PlayDay;
    }
    /// <summary>
    /// These are private without SerializeField, so they are not saved with the object.
    /// </summary>
    private int NumStage=1;
    private int NumTreasure;
    /// <summary>
    /// BattleGetManey and SelectStage are static, so every UserData instance shares them. NumStage
    /// and Alldead belong to each instance.
    /// </summary>
    private static double BattleGetManey;
    private static  int SelectStage=0;// ステージ選択画面でのステージ番号
    private bool Alldead;//ステージ戻るかどうか
	void Awake () 
	{
	}
    void Start()
    {
        // Reparses Maney from its own string form.
        string valueStr = Maney.ToString();
        Maney = double.Parse(valueStr);
    }
	void Update () 
	{
	
	}
	public int GetNumStage()
	{
		return NumStage;
	}
	public void SetNumStage(int value)
	{
		NumStage=value;
	}
	public void SetSelectStage(int value)
	{
		SelectStage=value;
	}
	public int GetSelectStage()
	{
		return SelectStage;
	}
	/// <summary>
	/// Replaces the stored amount instead of adding to it. ReBtGetManey sets it back to 0.
	/// </summary>
	public void SetBattleManey(double value)
	{
		BattleGetManey=value;
	}
	public double GetBattleManey()
	{
		return BattleGetManey;
	}
	public void ReBtGetManey()
	{
		BattleGetManey=0;
	}
	/// <summary>
	/// The add and sub helpers have no range or overflow checks. For example, subPotion(5) with 3
	/// potions leaves -2.
	/// </summary>
	public void addManey(double value)
	{
		Maney+=value;
	}
	public void addPotion(int value)
	{
		Potion+=value;
	}
	public void addRuby(int value)
	{
		Ruby+=value;
	}
	public void addStone(int value)
	{
		Stone+=value;
	}
	public void subManey(double value)
	{
		Maney-=value;
	}
	public void subPotion(int value)
	{
		Potion-=value;
	}
	public void subRuby(int value)
	{
		Ruby-=value;
	}
	public void subStone(int value)
	{
		Stone-=value;
	}
	public void SetAllDead(bool value)
	{
		Alldead=value;
	}
	public bool GetAllDead()
	{
		return Alldead;
	}
	/// <summary>
	/// The totals also pass through properties that do no checking.
	/// </summary>
	public void TotalManeyAdd(double value)
	{
        TotalManey+=value;
	}
	public void TotalClreaStageAdd()
	{
        TotalClearStage++;
	}
	public void TotalKillAdd()
	{
        TotalKillMonster++;
	}
	public void TotalTreasureAdd()
	{
        TotalTreasure++;
	}
	public void PlayDaysAdd()
	{
        PlayDay++;
	}
}
