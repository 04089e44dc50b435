/*
 * Area codes 0 to 9, matched against the tens digit that PlayBattleBgm takes from a stage number.
 */
using UnityEngine;

public class StageIndex
{
    //ステージ番号
    public const int GRASSLAND = 0;
    public const int FOREST = 1;
    public const int ROCKAREA = 2;
    public const int VOLCANO = 3;
    public const int DESERT = 4;
    public const int SEA = 5;
    public const int SNOWFIELD = 6;
    public const int REMAIS = 7;
    public const int ISLAND = 8;
    public const int CAVE = 9;
}
