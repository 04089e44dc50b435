/*
 * Runs the party menu that leads to the character upgrade, equipment upgrade and equipment change
 * windows. Init shows the menu over a dimmed backdrop. Each Show method hides the menu buttons and
 * opens one subwindow, and isShowWindow blocks a second one until Close clears it. Each Hide
 * method counts an ad step, hides its subwindow and calls Close, which refreshes the four status
 * displays, clears TownSystemManager.isWindow and hides everything.
 */
using UnityEngine;
using UnityEngine.UI;
///
/// キャラステータスとアイテムのウィンドウ
///

public class PartyWindowManager : MonoBehaviour {
    [SerializeField]
    private Image basePanel;            //背景panel
    [SerializeField]
    private GameObject partyButtons;    //各ボタン
    [SerializeField]
    private GameObject charPowerUp;     //キャラ強化
    [SerializeField]
    private GameObject equipLevelUp;    //アイテム強化
    [SerializeField]
    private GameObject equipChange;     //アイテム変更
    [SerializeField]
    private ShowStatus h_s_status;
    [SerializeField]
    private ShowStatus sw_s_status;
    [SerializeField]
    private ShowStatus sp_s_status;
    [SerializeField]
    private ShowStatus w_s_status;
    //窓
    private CanvasGroup windowGroup;

    private AdvManager advManager;
    /// <summary>
    /// True from opening a subwindow until Close, so a double tap cannot open a second window.
    /// </summary>
    private bool isShowWindow;

	void Awake()
	{
		windowGroup = GetComponent<CanvasGroup>();
		advManager = FindObjectOfType<AdvManager>();
	}

	//ボタン押したら呼ばれる
	public void Init()
	{
		//	パネル有効
		gameObject.SetActive(true);

		// Makes the group visible and clickable and sets the backdrop to about one third opacity,
		// so the town behind stays visible.
		windowGroup.alpha = 1;
		windowGroup.blocksRaycasts = true;
        basePanel.raycastTarget = true;
        Color panelColor = basePanel.color;     //背景panelの透明度
        panelColor.a = 0.333f;
        basePanel.color = panelColor;

        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WINDOWOPEN);

		partyButtons.SetActive(true);
	}

    //窓を閉じる
	public void Close()
    {
        isShowWindow = false;
        // TownSystemManager is looked up on each close, and isWindow is set back to false.
        FindObjectOfType<TownSystemManager>().isWindow = false;
        // All four displays are refreshed so changes made in a subwindow show after closing.
        h_s_status.SetStatus();
        sw_s_status.SetStatus();
        sp_s_status.SetStatus();
        w_s_status.SetStatus();
		gameObject.SetActive(false);
		windowGroup.alpha = 0;
		windowGroup.blocksRaycasts = false;
        basePanel.raycastTarget = false;
        basePanel.color = Color.clear;

        partyButtons.SetActive(false);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.CANCEL);
    }

    //次の窓に進む時に呼ばれる
    public void NextShowWindow()
    {
        // The backdrop stops taking raycasts while a subwindow is open but keeps its tint.
        partyButtons.SetActive(false);
        basePanel.raycastTarget = false;
    }

    //キャラ強化窓
	public void ShowCharPowerUpWindow( GameObject button )
	{
        //押しているなら
		if( button.GetComponent<BaseButton>().Push )
        {
            // Returns before NextShowWindow, so a second press leaves the open subwindow
            // untouched.
            if (isShowWindow)
            {
                return;
            }
            isShowWindow = true;
            NextShowWindow();

			charPowerUp.GetComponent<TownWindow>().ShowWindow();
			charPowerUp.GetComponent<CharPowerUp>().Init();
		}
	}

    //アイテム強化窓
	public void ShowEquipLevelUpWindow( GameObject button )
	{
        //押しているなら
		if( button.GetComponent<BaseButton>().Push )
        {
            if (isShowWindow)
            {
                return;
            }
            isShowWindow = true;
            NextShowWindow();

			equipLevelUp.GetComponent<TownWindow>().ShowWindow();
			// Init runs after ShowWindow to redraw the stone count and the selected equipment.
			equipLevelUp.GetComponent<EquipLevelUp>().Init();
		}
	}

    //アイテム変更窓
	public void ShowEquipChangeWindow( GameObject button )
	{
        //押しているなら
		if( button.GetComponent<BaseButton>().Push )
        {
            if (isShowWindow)
            {
                return;
            }
            isShowWindow = true;
            NextShowWindow();

			equipChange.GetComponent<TownWindow>().ShowWindow();
			equipChange.GetComponent<EquipChange>().SetEquipInfo();
			equipChange.GetComponent<EquipChange>().SetStatus();
		}
	}

    //キャラ強化窓を閉じる
	public void HideCharPowerUpWindow( GameObject button )
	{
        //押しているなら
		if( button.GetComponent<BaseButton>().Push )
        {
            //広告カウント+=1
            advManager.AddCount();

			charPowerUp.GetComponent<TownWindow>().HideWindow();

			Close();
		}
	}

    //アイテム強化窓を閉じる
	public void HideEquipLevelUpWindow( GameObject button )
	{
        if (button.GetComponent<BaseButton>().Push)
        {
            //広告カウント+=1
            advManager.AddCount();

            equipLevelUp.GetComponent<TownWindow>().HideWindow();
            // All four characters' battle stats are recalculated after upgrades, each from its
            // weapon base (61, 71, 81, 91, as in EquipLevelUp) and its armor base.
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus()
              .SetBattleStatus(61, (int)EqIndex.HERO_ARMOR);
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus()
              .SetBattleStatus(71, (int)EqIndex.SWORD_ARMOR);
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus()
              .SetBattleStatus(81, (int)EqIndex.SPEAR_ARMOR);
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus()
              .SetBattleStatus(91, (int)EqIndex.WITCH_ARMOR);
            Close();
        }
    }

    //アイテム変更窓を閉じる
	public void HideEquipChangeWindow( GameObject button )
	{
        //押しているなら
		if( button.GetComponent<BaseButton>().Push )
        {
            //広告カウント+=1
            advManager.AddCount();

			equipChange.GetComponent<TownWindow>().HideWindow();

			Close();
		}
	}

}
