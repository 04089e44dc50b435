/*
 * Plays a buff skill and spawns one copy of the effect prefab under the first child of each of the
 * four party members found by name, skipping absent ones. Timescaler freezes game time and keeps
 * this animator running on unscaled time.
 */
using UnityEngine;

public class BuffSkill : MonoBehaviour
{
    public BuffEffect effect;
    public BuffEffect Receive;

    Animator animator;

	// Use this for initialization
	void Start ()
    {
        CharactorName = new string[PlayerCount];
        CharactorName[0] = "Hero";
        CharactorName[1] = "Sword";
        CharactorName[2] = "Spear";
        CharactorName[3] = "Witch";
        animator = GetComponent<Animator>();
	}
	
    private void EffectDestroy()
    {
        Destroy(gameObject);
    }

    private void SetBuffEffect()
    {
        for (int i = 0; i < PlayerCount; i++)
        {
            GameObject chara = GameObject.Find(CharactorName[i]);
            if (chara == null)
            {
                continue;
            }
            Transform parents = chara.transform.GetChild(0);


            // Receive ends up referring only to the last copy spawned.
            Receive = Instantiate(effect);
            Receive.transform.parent = parents;

            Vector3 effectPos = Receive.transform.position;
            // Each copy gets y = 180 in its parent's local space, and Witch's copy is shifted 270
            // further left.
            effectPos.y = 180;
            if (chara.name == "Witch")
            {
                effectPos.x -= 270;
            }
            Receive.transform.localPosition = effectPos;
        }
    }

    public void Timescaler()
    {
        Time.timeScale = 0;
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    private string[] CharactorName;
    private int PlayerCount = 4;
}
