/*
 * Plays a hero skill sequence timed in unscaled seconds, so it keeps running while Time.timeScale
 * is zero. Each frame ModeCheck picks the phase from elapsed time. After 0.4 s SWORD spawns three
 * swords, after 1.8 s RETURN slides the outer two to the center, and after 2.1 s END spawns one
 * closing effect. After 2.8 s buff effects go on the party once, and the object destroys itself,
 * with its child effects, after 5.5 s.
 */
using UnityEngine;

public class HeroSkill : MonoBehaviour
{
    private enum SkillMode
    {
        START,
        SWORD,
        RETURN,
        END
    };

    public GameObject EffectStart;
    public GameObject EffectSword;
    public GameObject EffectEnd;
    GameObject[] ReceiveSword;
    GameObject ReceiveStart;
    GameObject ReceiveEnd;

    public BuffEffect buffEffect;
    public BuffEffect BuffReceive;

    private string[] CharactorName;

    int[] swordPosX;
    int count;
    float countTime;
    float swordTime;
    private bool isBuffEffectSet;
    SkillMode mode;

    private int PlayerCount = 4;
    // Use this for initialization
    void Start()
    {
        mode = SkillMode.START;
        swordPosX = new int[3];
        // Sword x offsets in spawn order: left, right, center.
        swordPosX[0] = -1;
        swordPosX[1] = 1;
        swordPosX[2] = 0;
        isBuffEffectSet = false;
        ReceiveSword = new GameObject[3];
        ReceiveStart = Instantiate(EffectStart);
        ReceiveStart.transform.parent = gameObject.transform;

        CharactorName = new string[PlayerCount];
        CharactorName[0] = "Hero";
        CharactorName[1] = "Sword";
        CharactorName[2] = "Spear";
        CharactorName[3] = "Witch";
    }

    void Update()
    {
        // Unscaled time is needed because SwordUpdate sets Time.timeScale to zero.
        countTime += Time.unscaledDeltaTime;
        ModeCheck();
        switch (mode)
        {
            case SkillMode.START:
                break;
            case SkillMode.SWORD:
                SwordUpdate();
                break;
            case SkillMode.RETURN:
                ReturnUpdate();
                break;
            case SkillMode.END:
                EndUpdate();
                break;
            default:
                break;
        }

        if (countTime > 5.5f)
        {
            Destroy(gameObject);
        }
    }

    void ModeCheck()
    {
        // Thresholds are tested from latest to earliest, so only one branch runs per frame. Past
        // 2.8 s the mode stays END, and EndUpdate adds nothing because count is already 1.
        if (countTime > 2.8f)
        {
            if (!isBuffEffectSet)
            {
                SetBuffEffect();
            }
            isBuffEffectSet = true;
            return;
        }
        else if (countTime>2.1f)
        {
            mode = SkillMode.END;
            return;
        }
        else if (countTime > 1.8f)
        {
            // This branch runs every frame from 1.8 to 2.1 s and keeps count at 0, so EndUpdate
            // spawns its effect once. It needs all three swords spawned, which SWORD finishes
            // about 0.6 s after it starts.
            count = 0;
            mode = SkillMode.RETURN;
            for (int i = 0; i < 3; i++)
            {
                ReceiveSword[i].GetComponent<Animator>().SetTrigger("return");
            }
            return;
        }
        else if(countTime>0.4f)
        {
            mode = SkillMode.SWORD;
            return;
        }
    }

    void EndUpdate()
    {
        if (count< 1)
        {
            count++;
            Vector2 pos = transform.position;
            pos.Set(pos.x + 0.1f, 4);
            ReceiveEnd = Instantiate(EffectEnd, pos, transform.rotation);
            ReceiveEnd.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            ReceiveEnd.transform.parent = gameObject.transform;
            
        }
    }

    void ReturnUpdate()
    {
        Vector2 pos = transform.position;

        Vector2 swordPos = ReceiveSword[0].transform.position;
        // Moves 0.099 per frame, not per second, clamped at this object's x. Sword 0, starting one
        // unit left, reaches the center in 11 frames; sword 1 mirrors this from the right.
        if(swordPos.x + 0.099f > pos.x)
        {
            swordPos.Set(pos.x, swordPos.y);
        }
        else
        {
            swordPos.Set(swordPos.x+0.099f, swordPos.y);
        }
        ReceiveSword[0].transform.position = swordPos;

        swordPos = ReceiveSword[1].transform.position;
        if (swordPos.x - 0.099f < pos.x)
        {
            swordPos.Set(pos.x, swordPos.y);
        }
        else
        {
            swordPos.Set(swordPos.x - 0.099f, swordPos.y);
        }
        ReceiveSword[1].transform.position = swordPos;
    }

    void SwordUpdate()
    {
        Time.timeScale = 0;
        swordTime += Time.unscaledDeltaTime;
        if (swordTime > 0.2f)
        {
            if (count >= 3)
            {
                return;
            }
            swordTime = 0;
            Vector2 pos = transform.position;
            // Example: the first sword, count 0, appears one unit left of this object at world
            // height 5.
            pos.Set(swordPosX[count] + pos.x, 5);
            ReceiveSword[count] = Instantiate(EffectSword, pos, transform.rotation);
            ReceiveSword[count].GetComponent<RectTransform>().parent = gameObject.transform;
            count++;
        }
    }

    private void SetBuffEffect()
    {
        for (int i = 0; i < PlayerCount; i++)
        {
            GameObject chara = GameObject.Find(CharactorName[i]);
            if(chara == null)
            {
                continue;
            }
            Transform parents = chara.transform.GetChild(0);


            BuffReceive = Instantiate(buffEffect);
            BuffReceive.transform.parent = parents;

            Vector3 effectPos = BuffReceive.transform.position;
            // Placed like BuffSkill's copies but at local height 280; BuffReceive keeps only the
            // last copy.
            effectPos.y = 280;
            if (chara.name == "Witch")
            {
                effectPos.x -= 270;
            }
            BuffReceive.transform.localPosition = effectPos;
        }
    }


    public void Timescaler()
    {
    }
}
