/*
 * Holds one stage's total enemy count and the counts of three enemy types. The values are
 * serialized and exposed read-only, and Clone gives a separate instance with the same four
 * numbers.
 */
using UnityEngine;

[System.Serializable]
public class StageInfo
{
    // ステージ中の敵の数
    [SerializeField]
    private int numOfEnemy;

    // 各種類の敵の数（計三種類）
    [SerializeField]
    private int typeOfEnemy1;
    [SerializeField]
    private int typeOfEnemy2;
    [SerializeField]
    private int typeOfEnemy3;

    public int NumOfEnemy
    {
        get { return numOfEnemy; }
    }

    public int TypeOfEnemy1
    {
        get { return typeOfEnemy1; }
    }
    public int TypeOfEnemy2
    {
        get { return typeOfEnemy2; }
    }
    public int TypeOfEnemy3
    {
        get { return typeOfEnemy3; }
    }


    /// <summary>
    /// Copies each field into a new instance. All four are ints, so later changes to either copy
    /// don't reach the other.
    /// </summary>
    public StageInfo Clone()
    {
        StageInfo clone = new StageInfo();
        clone.numOfEnemy = numOfEnemy;
        clone.typeOfEnemy1 = typeOfEnemy1;
        clone.typeOfEnemy2 = typeOfEnemy2;
        clone.typeOfEnemy3 = typeOfEnemy3;

        return clone;
    }
}
