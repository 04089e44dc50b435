/*
 * Swordman's skill methods only fire animation triggers; the damage comes from SkillAttack1,
 * SkillAttack2 and SwordSkill, which deal 3, 0.6 and 4 times power with attack buffs applied. The
 * last hits every enemy through PlayerToEnemyALLAttack and triggers the bullet effect's animation.
 */
using UnityEngine;

public class Swordman : BaseCharactor {
    [SerializeField]
    SwordSkill bullet;

    private void Awake() {
        status = new BattleStatus(Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus());
        skillData[0].Power = 3.0f;
        skillData[1].Power = 0.6f;
        skillData[2].Power = 4.0f;
    }

    public override void Skill1() {
        AnimationReset();
        animator.SetTrigger("skill1");
    }
    public override void Skill2() {
        AnimationReset();
        animator.SetTrigger("skill2");
    }
    public override void Skill3() {
        AnimationReset();
        animator.SetTrigger("skill3");
    }

    private void SkillAttack1() {
        bt_manager.PlayerToEnemyAttack(SkillCalcuation(skillData[0].Power));
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SWORDSKILL1);
    }
    private void SkillAttack2() {
        bt_manager.PlayerToEnemyAttack(SkillCalcuation(skillData[1].Power));
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SWORDSKILL2);
    }
    private void SwordSkill() {
        bullet.GetComponent<Animator>().SetTrigger("set");
        bt_manager.PlayerToEnemyALLAttack(SkillCalcuation(skillData[2].Power));
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SWORDSKILL3);
    }
}
