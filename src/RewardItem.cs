/*
 * Provides the reward codes that SaveTreasure stores: POTION 1, RUBY 2, STONE 3 and NONE -1. MANEY
 * is never assigned, so it keeps 0.
 */
using UnityEngine;

public class RewardItem
{
    public readonly int MANEY;
    public readonly int POTION;
    public readonly int RUBY;
    public readonly int STONE;
    public readonly int NONE;

    public RewardItem()
    {
        POTION=1;
        RUBY=2;
        STONE=3;
        NONE=-1;
    }
}
