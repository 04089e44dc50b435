/*
 * Carries serialized enemy settings: three adjustment factors for attack, HP and adjustManey, and
 * the EnemyStatus entries for two bosses and three regular enemies. Every setter is private, so
 * the values come only from Unity serialization or a JSON load and stay read-only to the rest of
 * the game.
 */
using UnityEngine;

[System.Serializable]
public class EnemyTextData
{
    [SerializeField]
    private double adjustAtk;

    [SerializeField]
    private double adjustHp;

    [SerializeField]
    private double adjustManey;

    [SerializeField]
    private EnemyStatus boss1;

    [SerializeField]
    private EnemyStatus boss2;

    [SerializeField]
    private EnemyStatus enemy1;

    [SerializeField]
    private EnemyStatus enemy2;

    [SerializeField]
    private EnemyStatus enemy3;

    /// <summary>
    /// A double factor loaded with the data. Nothing in this class scales it or checks its range.
    /// </summary>
    public double AdjustAtk
    {
        get { return adjustAtk; }
        private set { adjustAtk = value; }
    }

    public double AdjustHp
    {
        get { return adjustHp; }
        private set { adjustHp = value; }
    }
    public double AdjustManey
    {
        get { return adjustManey; }
        private set { adjustManey = value; }
    }
    public EnemyStatus Boss1
    {
        get { return boss1; }
        private set { boss1 = value; }
    }
    public EnemyStatus Boss2
    {
        get { return boss2; }
        private set { boss2 = value; }
    }
    public EnemyStatus Enemy1
    {
        get { return enemy1; }
        private set { enemy1 = value; }
    }
    public EnemyStatus Enemy2
    {
        get { return enemy2; }
        private set { enemy2 = value; }
    }
    public EnemyStatus Enemy3
    {
        get { return enemy3; }
        private set { enemy3 = value; }
    }

}
