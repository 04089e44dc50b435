/*
 * Keeps the stored stats of player characters and enemies and derives them from level. Player HP
 * and power grow from base values by master-data factors raised to the level, with overflow to
 * infinity clamped to double.MaxValue; LevalUp also charges gold and saves, while InitLevalUp only
 * recomputes. SetBattleStatus adds equipment bonuses as percentages to give the power and MaxHp
 * that BattleStatus copies for a fight. EnemyStatus scales its own HP, power and reward from its
 * current values.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStatus {
    public string CharName;
    // オリジナルの数値
    public double originPower;
    public double originHp;
    public double power;
    // 装備補正込みの数値.
    public double MaxHp;
    public float AttackInterval;
    // 追加データ.
    public PlayerEquip equip;
    public int leval = 1;

    /// <summary>
    /// Sums the floored cost of each of the next value levels, where level L costs StrInitGold
    /// times AdjustStrGold to the power L. From leval 1 with value 2, StrInitGold 100 and
    /// AdjustStrGold 1.5 this is 150 plus 225, 375; value 0 or less gives 0.
    /// </summary>
    public double LevelUpCost(int value) {
        double cost = 0;
        for (int i = 0; i < value; i++) {
            cost += System.Math.Floor(Singleton<DataManager>.Instance.masterData.initCharData.StrInitGold * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initCharData.AdjustStrGold, leval + i));
        }
        return cost;
    }

    /// <summary>
    /// Computes the same cost as LevelUpCost before raising leval, then rebuilds the stats from
    /// initHp and initPower rather than the current values, so repeated level-ups do not compound.
    /// Gold is subtracted and client data saved after the stats change.
    /// </summary>
    public void LevalUp(int value, double initHp, double initPower) {
        double cost = 0;
        for (int i = 0; i < value; i++) {
            cost += System.Math.Floor(Singleton<DataManager>.Instance.masterData.initCharData.StrInitGold * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initCharData.AdjustStrGold, leval + i));
        }
        leval += value;

        double hp = initHp * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initCharData.AdjustHp, leval);
        // Pow can overflow at high levels; infinity becomes double.MaxValue instead of being
        // floored.
        if (!double.IsInfinity(hp)) {
            originHp = System.Math.Floor(hp);
        } else {
            originHp = double.MaxValue;
        }
        
        double pow = initPower * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initCharData.AdjustAtk, leval);
        if (!double.IsInfinity(pow)) {
            originPower = System.Math.Floor(pow);
        } else {
            originPower = double.MaxValue;
        }

        Singleton<DataManager>.Instance.clientData.userInfo.SubManey(cost);
        Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.statuses);
    }
    /// <summary>
    /// Same stat rebuild as LevalUp, with no gold charged and nothing saved.
    /// </summary>
    public void InitLevalUp(int value, double initHp, double initPower) {
        leval += value;
        double hp = initHp * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initCharData.AdjustHp, leval);
        if (!double.IsInfinity(hp)) {
           originHp = System.Math.Floor(hp);
        } else {
            originHp = double.MaxValue;
        }

        double pow = initPower * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initCharData.AdjustAtk, leval);
        if (!double.IsInfinity(pow)) {
            originPower = System.Math.Floor(pow);
        } else {
            originPower = double.MaxValue;
        }
    }
    public void SetBattleStatus(int WeponIndex, int ArmorIndex) {
        int accessIndex = equip.access + 1; // enumだと、0＝武器 1＝防具 2＝装飾となっているため

        // Weapon and armour ids are offset by the given indices before their percentage rise is
        // looked up.
        double wepon = Singleton<DataManager>.Instance.clientData.equips.GetEquipsRise(equip.wepon + WeponIndex);
        double armor = Singleton<DataManager>.Instance.clientData.equips.GetEquipsRise(equip.armor + ArmorIndex);

        double access = Singleton<DataManager>.Instance.clientData.equips.GetEquipsRise(accessIndex);
        // The accessory's rise goes to power when accessIndex is below 11 and to HP otherwise.
        if (accessIndex < 11) {
            wepon += access;
        } else {
            armor += access;
        }

        // Rises are percentages: a weapon rise of 20 on originPower 500 gives 500 plus 100, power
        // 600.
        wepon /= 100.0;
        armor /= 100.0;

        power = originPower + (originPower * wepon);
        MaxHp = originHp + (originHp * armor);

        if (double.IsInfinity(power)) {
            power = double.MaxValue;
        } else {
            // A negative result is passed to UserDataBreak.
            if (power < 0) {
                Singleton<DataManager>.Instance.UserDataBreak();
            }
        }

        if (double.IsInfinity(MaxHp)) {
            MaxHp = double.MaxValue;
        } else {
            if (MaxHp < 0) {
                Singleton<DataManager>.Instance.UserDataBreak();
            }
        }
        power = System.Math.Floor(power);
        MaxHp = System.Math.Floor(MaxHp);
    }
}

[System.Serializable]
public class EnemyStatus {
    public int leval;
    public double power;
    public double MaxHp;
    public double maney;
    public float AttackInterval;
    public EnemyStatus() {
    }
    /// <summary>
    /// Field-by-field copy, so scaling the copy with LevalUp leaves the source unchanged.
    /// </summary>
    public EnemyStatus Clone() {
        EnemyStatus status = new EnemyStatus();
        status.leval = leval;
        status.power = power;
        status.MaxHp = MaxHp;
        status.maney = maney;
        status.AttackInterval = AttackInterval;
        return status;
    }
    public void SetStatus(double hp, double atk,float atkinterval, double valuemaney) {
        MaxHp = hp;
        power = atk;
        AttackInterval = atkinterval;
        maney = valuemaney;
    }


    // レベルアップ
    public void LevalUp(int value) {
        leval = value;
        MaxHp = System.Math.Floor(MaxHp * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initEnemyData.AdjustHp, leval));
        power = System.Math.Floor(power * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initEnemyData.AdjustAtk, leval));
        maney = System.Math.Floor(maney * System.Math.Pow(Singleton<DataManager>.Instance.masterData.initEnemyData.AdjustManey, leval));
    }
}
