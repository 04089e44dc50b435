/*
 * Holds one character's fight-time numbers, built from a PlayerStatus: HP starts full and MP at 0
 * with a fixed cap of 100. The Mp setter clamps at the cap and Heal clamps HP at MaxHp, while
 * Damage does not clamp, so HpRatio can reach zero or below for the caller's death check.
 */
using UnityEngine;

[System.Serializable]
public class BattleStatus {
    [SerializeField]
    string      name;
    [SerializeField]
    int         level;
    [SerializeField]
    double hp;
    [SerializeField]
    float mp;
    [SerializeField]
    double   power;
    [SerializeField]
    float atkInterval;

    public readonly float MaxMp;
    public readonly double MaxHp;

    public BattleStatus(PlayerStatus value) {
        this.name = value.CharName;
        this.level = value.leval;
        this.MaxHp = value.MaxHp;
        this.MaxMp = 100;
        Hp = MaxHp;
        Mp = 0;
        this.power = value.power;
        this.atkInterval = value.AttackInterval;
    }

    public string       Name { get { return name; } }
    public int          Level { get { return level; } }
    public double Hp {
        get {
            return hp;
        }
        set {
            this.hp = value;
        }
    }
    public float Mp {
        get {
            return mp;
        }
        set {
            this.mp = value;
            if (mp > MaxMp) {
                mp = MaxMp;
            }
        }
    }
    public double Power { get { return power; } }
    public float AtkInterval { get { return atkInterval; } }

    /// <summary>
    /// Hp 250 of MaxHp 1000 gives 0.25.
    /// </summary>
    public float HpRatio() {
        return (float)(Hp / MaxHp);
    }

    /// <summary>
    /// Returns a quarter of MaxHp whether or not the cap reduced the actual gain.
    /// </summary>
    public double Heal() {
        hp += (MaxHp * 0.25);
        if (Hp > MaxHp) {
            hp = MaxHp;
        }
        return MaxHp * 0.25;
    }
    public void Damage(double value) {
        hp -= value;
    }
}
