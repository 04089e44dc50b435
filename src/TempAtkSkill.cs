/*
 * Deals timed, repeated damage to a single TempMonster. Set stores the damage, hit count and
 * interval, then starts the "action" animation. Each frame, Update counts the timer down in scaled
 * time, and CheckHit applies one hit and restarts the interval whenever the timer drops below
 * zero. CheckSkillEnd clears isSet once the hit count reaches exactly zero, and SetDestroy removes
 * the object.
 */
using UnityEngine;

public class TempAtkSkill : MonoBehaviour
{
    float time;
    bool isSet;
    double atk;
    int atkHitNum;
    float atkWaitTime;
    bool isAll;
    TempMonster targetEnemy;
    Animator animator;

    private void Awake()
    {
        time = 0.0f;
        isSet = false;
        atk = 0.0;
        atkHitNum = 0;
        atkWaitTime = 0.0f;
        isAll = false;
        targetEnemy = null;
        animator = GetComponent<Animator>();
        animator.SetTrigger("wait");

    }
    /// <summary>
    /// The timer starts at the full interval, so the first hit lands one interval after Set, not
    /// immediately.
    /// </summary>
    private  void Set(double valueAtk,int valueHitNum, float valueWaitTime
        , bool all, ref TempMonster valueenemy)
    {
        isSet = true;
        atk = valueAtk;
        atkHitNum = valueHitNum;
        atkWaitTime = valueWaitTime;
        time = atkWaitTime;
        isAll = all;
        targetEnemy = valueenemy;
        animator.SetTrigger("action");

    }

    // Update is called once per frame
    private  void Update()
    {
        if (!isSet)
        {
            return;
        }


        // Scaled delta time halts the countdown while the time scale is 0, and at 2x speed hits
        // come twice as often in real time.
        time -= Time.deltaTime;
        CheckHit();
    }
    private  void CheckHit()
    {
        if (time < 0.0f)
        {
            DamageHit();
            // The timer is reset rather than added to, so overshoot is dropped: with a 0.5
            // interval and a timer at -0.02, the next hit comes 0.5 later.
            time = atkWaitTime;
        }
        
    }
    private void DamageHit()
    {
        if (!isAll)
        {
            targetEnemy.Damage(atk);
            // Each single-target hit uses up one of the remaining hits.
            atkHitNum--;
        }
        else
        {
        }
        
    }
    private void CheckSkillEnd()
    {
        if (atkHitNum == 0)
        {
            isSet = false;
        }
    }
    private void SetDestroy()
    {
        Destroy(gameObject);
    }
   

}
