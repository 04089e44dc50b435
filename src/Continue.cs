/*
 * Runs a continue-or-give-up dialog for a battle. Show pauses the game with Time.timeScale 0,
 * blocks the menu and speed buttons and opens the judge window. Yes spends 5 Rubies to revive the
 * party and restart the wave; when the balance is short it opens a buy prompt that leads to the
 * shop. No leads to a give-up confirmation whose Yes ends the stage through GameOver. A purchase
 * goes through IAPManager, and its callback credits the pack selected in RubyWindow, saves, and
 * returns to the judge window.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Continue : MonoBehaviour
{
    /// <summary>
    /// Each window carries a TownWindow component, and the handlers below move between steps by
    /// showing the next window and hiding the one just used.
    /// </summary>
    [SerializeField] private GameObject JudgeWindow;
    [SerializeField] private GameObject GiveUpWindow;
    [SerializeField] private GameObject IsBuyRubyWindow;
    [SerializeField] private GameObject ShopRubyWindow;
    /// <summary>
    /// Its targetIndex decides both which product is bought and how many Rubies are credited
    /// afterwards.
    /// </summary>
    [SerializeField] private ContinueRubyInfo RubyWindow;
    [SerializeField] private GameObject FirstTarget;
    [SerializeField] private GameObject continueEffect;


    /// <summary>
    /// Show turns this button's raycastTarget off so the menu cannot be pressed under the dialog,
    /// and a paid continue turns it back on.
    /// </summary>
    [SerializeField] private Image menuButton;
    [SerializeField] private GameObject panel;

    /// <summary>
    /// All three labels show the same balance, refreshed by UpdateText at Start, after spending and
    /// after buying.
    /// </summary>
    [SerializeField] private Text UseRubyText1;
    [SerializeField] private Text UseRubyText2;
    [SerializeField] private Text UseRubyText3;

    [SerializeField] BattleManager btManager;
    [SerializeField] WaveManager wvManager;
    Animator animator;

    /// <summary>
    /// ContinueCheck calls Resurrection on every element, so each slot must be filled in the
    /// inspector, which replaces this default array.
    /// </summary>
    [SerializeField] private BaseCharactor[] player = new BaseCharactor[4];
    public GameObject GetJudge()
    {
        return JudgeWindow;
    }
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("stay");
        UpdateText();
    }
    private void UpdateText()
    {
        UseRubyText1.text = "所持ルビー" + Singleton<DataManager>.Instance.clientData.userInfo.Ruby+"個";
        UseRubyText2.text = "所持ルビー" + Singleton<DataManager>.Instance.clientData.userInfo.Ruby + "個";
        UseRubyText3.text = "所持ルビー" + Singleton<DataManager>.Instance.clientData.userInfo.Ruby + "個";
    }
    /// <summary>
    /// The cost is fixed at 5: with 7 Rubies the player continues and keeps 2, while with 4 the buy
    /// prompt opens instead.
    /// </summary>
    public void ContinueCheck()
    {
        if (Singleton<DataManager>.Instance.clientData.userInfo.Ruby >= 5)
        {
            animator.SetTrigger("continue");
            Singleton<DataManager>.Instance.clientData.userInfo.SubRuby(5);
            // Resets the battle's targetPlayer to 0 before ContinueSet restarts the wave.
            btManager.targetPlayer = 0;
            wvManager.ContinueSet();
            UpdateText();
            // Undoes the input blocking that Show applied.
            panel.SetActive(false);
            Singleton<SpeedUp>.Instance.SetRaycast(true);

            menuButton.raycastTarget = true;
            foreach(BaseCharactor p in player)
            {
                p.Resurrection();
            }
            JudgeWindow.GetComponent<TownWindow>().HideWindow();
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.RECOVERY);

        }
        else
        {
            // The judge window is hidden so only the buy prompt is left open.
            IsBuyRubyWindow.GetComponent<TownWindow>().ShowWindow();
            JudgeWindow.GetComponent<TownWindow>().HideWindow();
        }
        


    }
    /// <summary>
    /// Reverses the pause from Show by restoring the time scale that SpeedUp holds (1 or 2) and
    /// switching the battle back to Battle mode.
    /// </summary>
    public void Settings()
    {
        continueEffect.SetActive(false);
        gameObject.SetActive(false);
        Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();
        btManager.mode = BattleManager.BattleMode.Battle;
    }
    public void Show()
    {
        gameObject.SetActive(true);
        panel.SetActive(true);

        JudgeWindow.GetComponent<TownWindow>().ShowWindow();
        // Zero time scale freezes scaled-time updates until Settings restores the speed.
        Time.timeScale = 0.0f;

        menuButton.raycastTarget = false;
        Singleton<SpeedUp>.Instance.SetRaycast(false);

    }
    /// <summary>
    /// Hide only deactivates the dialog; it does not touch timeScale or the raycast flags.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        panel.SetActive(false);

        JudgeWindow.GetComponent<TownWindow>().HideWindow();

    }
    public void GameOver()
    {
        btManager.mode = BattleManager.BattleMode.FAILED;
        Singleton<SpeedUp>.Instance.SetRaycast(false);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.STAGEFAILURE);
        // Records AllDead in the battle data so later code can tell how the stage ended.
        Singleton<DataManager>.Instance.clientData.battleInfo.AllDead = true;



    }
    public void isRubyBuy(BaseButton button)
    {
        // Every handler here uses this guard and does nothing unless BaseButton reports Push.
        if (!button.Push)
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlaySE(0);
        int nProductIdx = RubyWindow.targetIndex;
        // When IAPManager invokes the callback, RubyBuyFinished credits the pack currently
        // selected in RubyWindow.
        Singleton<IAPManager>.Instance.Buy(nProductIdx, (statusCode) => {
            RubyBuyFinished();
        });
    }
    public void RubyBuyFinished()
    {
            // The index maps packs 0 to 4 onto 5, 15, 40, 75 and 150 Rubies, so index 2 adds 40.
            // Any other index adds nothing, but the windows and saves below still run.
            switch (RubyWindow.targetIndex)
            {
                case 0:
                    Singleton<DataManager>.Instance.clientData.userInfo.AddRuby(5);
                    break;
                case 1:
                    Singleton<DataManager>.Instance.clientData.userInfo.AddRuby(15);
                    break;
                case 2:
                    Singleton<DataManager>.Instance.clientData.userInfo.AddRuby(40);
                    break;
                case 3:
                    Singleton<DataManager>.Instance.clientData.userInfo.AddRuby(75);
                    break;
                case 4:
                    Singleton<DataManager>.Instance.clientData.userInfo.AddRuby(150);
                    break;
            }
            Singleton<AudioManager>.Instance.PlaySE(22);
            // Returns to the judge window so the player can press Yes again with the new balance.
            JudgeWindow.GetComponent<TownWindow>().ShowWindow();
            ShopRubyWindow.GetComponent<TownWindow>().HideWindow();
            IsBuyRubyWindow.GetComponent<TownWindow>().HideWindow();

            UpdateText();


            // The balance is copied into TemporaryInfo before TemporarySave so that the temporary
            // save holds the new count; the client save and upload follow.
            Singleton<DataManager>.Instance.TemporaryInfo.getItemsData.Ruby = Singleton<DataManager>.Instance.clientData.userInfo.Ruby;
            Singleton<DataManager>.Instance.TemporarySave();
            Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.userInfo);
            Singleton<HttpManager>.Instance.UploadMember();
        
    }
    public void JudgePushNo(BaseButton button)
    {
        // Declining does not end the stage directly; it opens a give-up confirmation first.
        if (button.Push)
        {
            JudgeWindow.GetComponent<TownWindow>().HideWindow();
            GiveUpWindow.GetComponent<TownWindow>().ShowWindow();
        }
    }
    public void JudgePushYes(BaseButton button)
    {
        if (button.Push)
        {
            ContinueCheck();
            
        }
    }
    public void GiveUpPushNo(BaseButton button)
    {
        if (button.Push)
        {
            JudgeWindow.GetComponent<TownWindow>().ShowWindow();
            GiveUpWindow.GetComponent<TownWindow>().HideWindow();
        }
    }
    public void GiveUpPushYes(BaseButton button)
    {
        if (button.Push)
        {
            GameOver();
            gameObject.SetActive(false);
        }
    }
    public void BuyRubyPushNo(BaseButton button)
    {
        if (button.Push)
        {
            // Declining to buy leads to the give-up confirmation, not back to the judge window.
            GiveUpWindow.GetComponent<TownWindow>().ShowWindow();
            IsBuyRubyWindow.GetComponent<TownWindow>().HideWindow();
        }
    }
    public void BuyRubyPushYes(BaseButton button)
    {
        if (button.Push)
        {
            IsBuyRubyWindow.GetComponent<TownWindow>().HideWindow();
            ShopRubyWindow.GetComponent<TownWindow>().ShowWindow();
            // The shop opens with pack 0 selected, and the selection marker is placed at
            // FirstTarget's position.
            RubyWindow.SetRubyInfo(0);
            RubyWindow.TargetBattleSet(FirstTarget);
            


        }
    }
    public void ShopReturn(BaseButton button)
    {
        if (button.Push)
        {

            // Leaving the shop without buying returns to the judge window.
            ShopRubyWindow.GetComponent<TownWindow>().HideWindow();
            JudgeWindow.GetComponent<TownWindow>().ShowWindow();

        }
    }
}
