/*
 * Fills the player data window. For each of the four characters, it reads the current status,
 * turns the stored equipment offsets into absolute equipment indices, and shows the name, level,
 * and the sprite and level of the equipped weapon, armor and accessory. It also shows overall
 * counters such as furthest stage, total gold and play days. Init opens the window through its
 * TownWindow and makes the panel and the other town buttons ignore touches; Close restores them
 * and hides the window. Both act only when the passed button reports Push. NameChange leaves for
 * the name input scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-character snapshot filled by GetCharInfo. The three equip fields hold absolute equipment
/// indices, not the stored offsets.
/// </summary>
[System.Serializable]
internal class CharMyData
{
    public string name;

    public int level;

    public int wepon;

    public int armor;

    public int access;
}

/// <summary>
/// Inspector-wired UI elements for one character's row.
/// </summary>
[System.Serializable]
internal class CharMyDataUI
{
    public Text name;

    public Text level;

    public Image wepon;
    public Text weponlevel;

    public Image armor;
    public Text armorlevel;

    public Image access;
    public Text accesslevel;
}

public class ShowMyData : MonoBehaviour
{
    /// <summary>
    /// Created in Awake and refilled on every SetInfo.
    /// </summary>
    private CharMyData hero;
    private CharMyData sword;
    private CharMyData spear;
    private CharMyData witch;

    [SerializeField]
    private CharMyDataUI heroUI;
    [SerializeField]
    private CharMyDataUI swordUI;
    [SerializeField]
    private CharMyDataUI spearUI;
    [SerializeField]
    private CharMyDataUI witchUI;

    [SerializeField]
    private Text ReachingStage;
    [SerializeField]
    private Text TotalManey;
    [SerializeField]
    private Text TotalClearStage;
    [SerializeField]
    private Text TotalKill;
    [SerializeField]
    private Text TotalTreasure;
    [SerializeField]
    private Text PlayDays;

    /// <summary>
    /// Its raycast flag is turned off while the window is open and back on when it closes;
    /// RaycastOff and RaycastOn also toggle it directly.
    /// </summary>
    [SerializeField]
    private Image panel;

    /// <summary>
    /// The other town buttons, hidden and made untouchable while this window is open.
    /// </summary>
    [SerializeField]
    private CanvasGroup buttons;

    public void Init(GameObject button)
    {
        // Nothing happens unless the button reports Push. SetInfo runs after ShowWindow, so the
        // values are read again each time the window opens.
        if (button.GetComponent<BaseButton>().Push)
        {
            gameObject.GetComponent<TownWindow>().ShowWindow();
            SetInfo();
            panel.raycastTarget = false;
            buttons.blocksRaycasts = false;
            buttons.alpha = 0;
        }
    }

    public void Close(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            // Reverses Init: the buttons and the panel accept touches again before the window
            // hides.
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.CANCEL);
            buttons.blocksRaycasts = true;
            buttons.alpha = 1.0f;
            panel.raycastTarget = true;
            gameObject.GetComponent<TownWindow>().HideWindow();
        }
    }

    private void Awake()
    {
        // Must run before SetInfo, which writes into these four objects.
        hero = new CharMyData();
        sword = new CharMyData();
        spear = new CharMyData();
        witch = new CharMyData();
    }

    /// <summary>
    /// RaycastOff and RaycastOn change only the background panel, not the buttons group.
    /// </summary>
    public void RaycastOff()
    {
        panel.raycastTarget = false;
    }

    public void RaycastOn()
    {
        panel.raycastTarget = true;
    }

    private void GetCharInfo()
    {
        // Example: a hero with weapon offset 3 and accessory offset 0 gets wepon 64 and access 1.
        PlayerStatus nowStatus = Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus();
        hero.name = nowStatus.CharName;
        hero.level = nowStatus.leval;
        // Stored equip numbers are offsets per character; the bases match the weapon shop pages
        // (61, 71, 81, 91). Armor bases are the EqIndex armour rows, and accessories share base 1 for all
        // four.
        hero.wepon = nowStatus.equip.wepon + 61;
        hero.armor = nowStatus.equip.armor + (int)EqIndex.HERO_ARMOR;
        hero.access = nowStatus.equip.access + 1;

        nowStatus = Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus();
        sword.name = nowStatus.CharName;
        sword.level = nowStatus.leval;
        sword.wepon = nowStatus.equip.wepon + 71;
        sword.armor = nowStatus.equip.armor + (int)EqIndex.SWORD_ARMOR;
        sword.access = nowStatus.equip.access + 1;

        nowStatus = Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus();
        spear.name = nowStatus.CharName;
        spear.level = nowStatus.leval;
        spear.wepon = nowStatus.equip.wepon + 81;
        spear.armor = nowStatus.equip.armor + (int)EqIndex.SPEAR_ARMOR;
        spear.access = nowStatus.equip.access + 1;

        nowStatus = Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus();
        witch.name = nowStatus.CharName;
        witch.level = nowStatus.leval;
        witch.wepon = nowStatus.equip.wepon + 91;
        witch.armor = nowStatus.equip.armor + (int)EqIndex.WITCH_ARMOR;
        witch.access = nowStatus.equip.access + 1;
    }

    private void SetCharInfo()
    {
        // Reads the indices stored by GetCharInfo, so GetCharInfo must run first. Each equipment
        // level is shown after a fixed "Lv:" prefix.
        heroUI.name.text = hero.name;
        heroUI.level.text = hero.level.ToString();
        heroUI.wepon.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(hero.wepon);
        heroUI.armor.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(hero.armor);
        heroUI.access.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(hero.access);
        heroUI.weponlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(hero.wepon).ToString();
        heroUI.armorlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(hero.armor).ToString();
        heroUI.accesslevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(hero.access).ToString();

        swordUI.name.text = sword.name;
        swordUI.level.text = sword.level.ToString();
        swordUI.wepon.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(sword.wepon);
        swordUI.armor.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(sword.armor);
        swordUI.access.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(sword.access);
        swordUI.weponlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(sword.wepon).ToString();
        swordUI.armorlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(sword.armor).ToString();
        swordUI.accesslevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(sword.access).ToString();

        spearUI.name.text = spear.name;
        spearUI.level.text = spear.level.ToString();
        spearUI.wepon.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(spear.wepon);
        spearUI.armor.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(spear.armor);
        spearUI.access.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(spear.access);
        spearUI.weponlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(spear.wepon).ToString();
        spearUI.armorlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(spear.armor).ToString();
        spearUI.accesslevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(spear.access).ToString();

        witchUI.name.text = witch.name;
        witchUI.level.text = witch.level.ToString();
        witchUI.wepon.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(witch.wepon);
        witchUI.armor.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(witch.armor);
        witchUI.access.sprite = Singleton<DataManager>.Instance.clientData.equips.GetSprite(witch.access);
        witchUI.weponlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(witch.wepon).ToString();
        witchUI.armorlevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(witch.armor).ToString();
        witchUI.accesslevel.text = "Lv:" + Singleton<DataManager>.Instance.clientData.equips.GetLevel(witch.access).ToString();
    }

    public void SetInfo()
    {

        // Order matters: GetCharInfo fills the snapshots that SetCharInfo displays.
        GetCharInfo();
        SetCharInfo();
        //到達階数
        ReachingStage.text = Singleton<DataManager>.Instance.clientData.userInfo.MaxStage.ToString();
        //総獲得ゴールド
        TotalManey.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Singleton<DataManager>.Instance.clientData.userInfo.TotalManey);

        // These counters are shown with plain ToString, unlike total gold, which uses the dungeon
        // number format.
        TotalClearStage.text = Singleton<DataManager>.Instance.clientData.userInfo.TotalClearStage.ToString();
        TotalKill.text = Singleton<DataManager>.Instance.clientData.userInfo.TotalKillMonster.ToString();
        TotalTreasure.text = Singleton<DataManager>.Instance.clientData.userInfo.TotalTreasure.ToString();
        //PlayDays

        System.TimeSpan timeSpan = System.DateTime.Now.Subtract(System.DateTime.Parse(PlayerPrefs.GetString("PlayDays")));

        // The PlayerPrefs key "PlayDays" must hold text that DateTime.Parse accepts, or Parse
        // throws. The cast truncates the elapsed days, so 2.9 days stores 2, and the result is
        // written back to userInfo.
        Singleton<DataManager>.Instance.clientData.userInfo.PlayDay = (int)(timeSpan.TotalDays);

        PlayDays.text = Singleton<DataManager>.Instance.clientData.userInfo.PlayDay.ToString();
    }

    public void NameChange(GameObject button)
    {
        if (!button.GetComponent<BaseButton>().Push)
        {
            return;
        }
        // Only a pushed button stops the music and requests the scene named NameInput.
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<SceneLoader>.Instance.SetLoadScene("NameInput");
    }
}
