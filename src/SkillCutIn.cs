/*
 * Plays a skill cut-in animation while the game is paused. CutInStart activates the cut-in and its
 * grandparent container, sets the time scale to 0 and fires the trigger for the requested skill.
 * CutInEnd reverses these steps, clears BattleManager.isSkillActive, restores the SpeedUp speed
 * and sets isEnd, which other code can read or reset.
 */
using UnityEngine;

public class SkillCutIn : MonoBehaviour
{

    Animator S_CutIn;
    GameObject obj;
    bool isEnd;
    [SerializeField] private GameObject panel;
    BattleManager bt_Manager;
    void Awake()
    {
        S_CutIn = GetComponent<Animator>();
        bt_Manager = FindObjectOfType<BattleManager>();
    }
    public void CutInStart(int value)
    {
        // The grandparent is activated first; otherwise this object would remain hidden even when
        // active.
        gameObject.transform.parent.gameObject.transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        panel.SetActive(true);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.METAL1);
        Time.timeScale = 0.0f;
        // The trigger name is built from the value, so CutInStart(2) fires "Skill2".
        S_CutIn.SetTrigger("Skill"+value);
    }
    public void CutInEnd()
    {
        panel.SetActive(false);
        S_CutIn.SetTrigger("wait");
        isEnd = true;
        bt_Manager.isSkillActive = false;
        // Restores the speed chosen on the speed button instead of a fixed 1.
        Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();
        gameObject.SetActive(false);
        gameObject.transform.parent.gameObject.transform.parent.gameObject.SetActive(false);
    }
    public void SetIsEnd( bool value)
    {
        isEnd = value;
    }
    public bool GetIsEnd()
    {
        return isEnd;
    }
}
