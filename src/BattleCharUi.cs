/*
 * Holds the serialized widgets of one character's battle panel and maps game values onto them:
 * name and level text, the HP slider and text, the MP slider, and the heal and skill buttons whose
 * interactable state follows HP, potion count and missing MP. The index classes fix which array
 * slot is which widget, so the inspector arrays must be filled in that order. Init has to run
 * before the gauges are set so the sliders have their ranges.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BattleCharUi {

    [SerializeField]
    Button[] button;
    [SerializeField]
    Slider[] Gauge;
    [SerializeField]
    Text[] text;
    [SerializeField]
    GameObject[] animationText;
    [SerializeField]
    Image icon;

    /// <summary>
    /// Heal is slot 0 and skills 1 to 3 follow; ButtonsOff disables every slot at once.
    /// </summary>
    private class BtnIndex { public const int HEAL = 0, SKILL1 = 1, SKILL2 = 2, SKILL3 = 3; }
    private class SliderIndex { public const int Hp = 0, MP = 1; }
    private class TextIndex { public const int NAME = 0, LV = 1, HP = 2; }
    private class AnimObjIndex { public const int DAMAGE = 0, HEAL = 1; }

    /// <summary>
    /// White icon while alive, grey after death.
    /// </summary>
    public void Alive(bool value) {
        if (value) {
            icon.color = Color.white;
        } else {
            icon.color = Color.gray;
        }
    }

    public void DamageSet(double value) {
        animationText[AnimObjIndex.DAMAGE].GetComponent<Text>().text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
        animationText[AnimObjIndex.DAMAGE].GetComponent<Animator>().Play("text", 0, 0);
    }
    public void HealSet(double value) {
        animationText[AnimObjIndex.HEAL].GetComponent<Text>().text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
        animationText[AnimObjIndex.HEAL].GetComponent<Animator>().Play("RecovarText", 0, 0);
    }

    public void ButtonsOff() {
        foreach (Button _button in button) {
            _button.interactable = false;
        }
    }
    public void CharInfoSet(string name, int lv) {
        text[TextIndex.NAME].text = name;
        text[TextIndex.LV].text = "Lv:" + lv;
    }
    /// <summary>
    /// The heal button is enabled only when HP is below full and the manager reports at least one
    /// potion; at ratio 1 it stays off even with potions left.
    /// </summary>
    public void HpSet(double value, float ratio, BattleManager manager) {
        // ボタンの折り返し
        if (ratio >= 1) {
            button[BtnIndex.HEAL].interactable = false;
        } else if (manager.GetNumPotion() > 0) {
            button[BtnIndex.HEAL].interactable = true;
        } else {
            button[BtnIndex.HEAL].interactable = false;
        }

        text[TextIndex.HP].text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
        // The slider runs from 0 to 1, set in Init, so it takes the ratio rather than the raw HP.
        Gauge[SliderIndex.Hp].value = ratio;
    }
    /// <summary>
    /// value is the MP still missing, not MP held. With MaxMp 100 and skills costing 30, 65 and 100:
    /// missing more than 70 locks all skills, 70 or less unlocks skill 1, 35 or less adds skill 2,
    /// and 0 unlocks skill 3.
    /// </summary>
    public void MpSet(float value) {
        if (value > 70f) {
            button[BtnIndex.SKILL1].interactable = false;
            button[BtnIndex.SKILL2].interactable = false;
            button[BtnIndex.SKILL3].interactable = false;
        } else if (value > 35f) {
            button[BtnIndex.SKILL1].interactable = true;
            button[BtnIndex.SKILL2].interactable = false;
            button[BtnIndex.SKILL3].interactable = false;
        } else if (value > 0) {
            button[BtnIndex.SKILL1].interactable = true;
            button[BtnIndex.SKILL2].interactable = true;
            button[BtnIndex.SKILL3].interactable = false;
        } else {
            button[BtnIndex.SKILL1].interactable = true;
            button[BtnIndex.SKILL2].interactable = true;
            button[BtnIndex.SKILL3].interactable = true;
        }
        // The slider's max is MaxMp, so a fuller MP slider means more MP still missing.
        Gauge[SliderIndex.MP].value = value;
    }

    public void Init(float maxMP) {
        Gauge[SliderIndex.Hp].maxValue = 1;
        Gauge[SliderIndex.MP].maxValue = maxMP;
    }
}
