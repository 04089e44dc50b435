/*
 * Tracks the running battle: chests gained, money earned, enemies defeated, the current and
 * selected stage, and the flag for the stage-return screen. Reset clears all of it after game
 * over.
 */
using UnityEngine;
using System;

// 戦闘に使われるデータクラス
[System.Serializable]
public class BattleInfo
{
    [SerializeField]
    // 戦闘獲得済みの宝箱の数
    private int numTreasure;

    // 戦闘で入手したお金
    [SerializeField]
    private double battleGetManey;

    // 戦闘で倒した敵の数
    [SerializeField]
    private int enemyKill;

    // 現在のステージ
    [SerializeField]
    private int numStage = 1;

    // ステージ選択画面から遷移時の現在のステージ以外でも選択できるようにするためのステージ格納
    [SerializeField]
    private int selectStage = 1;

    // ステージ戻るかどうか
    private bool alldead;

    public int NumTreasure
    {
        get { return numTreasure; }
        set { numTreasure = value; }
    }

    // 現在のステージを取るセッター
    public int NumStage
    {
        get { return numStage; }
        set { numStage = value; }
    }

    // ステージ選択画面から起動時に現在のステージ以外で選択して戦うためのセッター
    public int SelectStage
    {
        get { return selectStage; }
        set { selectStage = value; }
    }

    // 戦闘でのお金獲得量
    public double BattleManey
    {
        get { return battleGetManey; }
        set { battleGetManey = value; }
    }
    // 戦闘での敵を倒した数
    public int EnemyKill
    {
        get { return enemyKill; }
        set { enemyKill = value; }
        }

    // ゲームオーバー時のリセット
    public void Reset()
    {
        // Both stages become 0, not the field default of 1.
        numStage = 0;
        selectStage = 0;
        numTreasure = 0;
        battleGetManey = 0;
        enemyKill = 0;
        alldead = false;
    }
    // ステージ戻る画面の表示か通常ゲーム再開か判断するフラグ
    public bool AllDead
    {
        // alldead has no SerializeField, so it is not saved with the other fields.
        get { return alldead; }
        set { alldead = value; }
    }
}
