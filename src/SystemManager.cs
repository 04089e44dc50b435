/*
 * Controls the in-battle pause menu and its give-up confirmation. ShowMenu freezes time, shows the
 * canvas with a tap-blocking image and disables the menu button. HideMenu reverses all of this.
 * ShowGiveUpMenu hides the menu, turns off SpeedUp's raycast and opens the TownWindow. GiveUpNo
 * closes that window and restores the menu, while GiveUpYes closes it and hands off to
 * ContinueObj.GameOver. PushMenu, GiveUpNo and GiveUpYes act only when the button reports Push.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemManager : MonoBehaviour {
	public pushSound BgmButton;
    public pushSound SeButton;
    private CanvasGroup SystemCanvas;
    public TownWindow GiveUpwindow;
    [SerializeField]
    private Continue ContinueObj;
    [SerializeField]
    private GameObject menuPanel;
    [SerializeField]
    private Image menuImage;
    [SerializeField]
    private GameObject nonTouchImage;
    private BattleManager bt_Manager;              // バトルマネージャー
    private bool isShowWindow;
    [SerializeField]
    private int SceneSpeed;

    // Use this for initialization
    void Start ()
    {
        bt_Manager = FindObjectOfType<BattleManager>();
        //　バトルマネージャー取得&代入
        SystemCanvas = GetComponent<CanvasGroup>();
        isShowWindow = false;
        menuPanel.SetActive(false);
        SystemCanvas.alpha = 0.0f;
        SystemCanvas.blocksRaycasts = false;
        // The object ends inactive and ShowMenu reactivates it. SystemCanvas, fetched above, must
        // exist before any show or hide call.
        gameObject.SetActive(false);
    }
    //メニューの表示
    public void ShowMenu()
    {
        gameObject.SetActive(true);
        Time.timeScale = 0.0f;                          // ゲーム進行を止める
        SystemCanvas.alpha = 1.0f;
        SystemCanvas.blocksRaycasts = true; 
        menuPanel.SetActive(true);
        nonTouchImage.SetActive(true);
        menuImage.raycastTarget = false;                    // メニューボタンを無効に
        // The menu's own Image catches taps while the menu is open and lets them through once it
        // is closed.
        gameObject.GetComponent<Image>().raycastTarget = true;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
    }
    //メニューを閉じる
    public void HideMenu()
    {
        // Resumes at SpeedUp's speed rather than 1, so a sped-up battle keeps its pace.
        Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();                           // ゲーム進行を再開
        SystemCanvas.alpha = 0.0f;
        SystemCanvas.blocksRaycasts = false; 
        menuPanel.SetActive(false);
        nonTouchImage.SetActive(false);
        menuImage.raycastTarget = true;                    // メニューボタンを有効に
        gameObject.GetComponent<Image>().raycastTarget = false;
        this.gameObject.SetActive(false); 
        
    }
    /// <summary>
    /// Plays SE 1, the same sound GiveUpNo uses.
    /// </summary>
    public void CancelSESet(){
       Singleton<AudioManager>.Instance.PlaySE(SEIndex.CANCEL);
    }
    //menuボタンが押された際の処理
    public void PushMenu( BaseButton button )
    {
        if( button.Push ) ShowMenu();
    }
    //GiveUpPanelを開く
    public void YesGiveUp(){
        GiveUpwindow.GetComponent<CanvasGroup>().alpha = 1;
        GiveUpwindow.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Singleton<SpeedUp>.Instance.SetRaycast(true);
    }
    //GiveUpを確認するメニューを表示する
    public void ShowGiveUpMenu()
    {
        menuPanel.SetActive(false);
        SystemCanvas.alpha = 0.0f;
        SystemCanvas.blocksRaycasts = false; 
        Singleton<SpeedUp>.Instance.SetRaycast(false);
        GiveUpwindow.ShowWindow();

    }
    //GiveUpを確認するメニューを閉じる
    public void NoGiveUp()
    {
        SystemCanvas.alpha = 1.0f;
        SystemCanvas.blocksRaycasts = true; 
        GiveUpwindow.HideWindow();

    }
    //SEセット
    public void SetTapSound()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
    }
    //SEセット
    public void SetCancelSound()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
    }
    //GiveUpでNoを押されたときのボタン処理
    public void GiveUpNo(BaseButton button)
    {
        if (button.Push)
        {
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.CANCEL);
            GiveUpwindow.GetComponent<TownWindow>().HideWindow();
            //　アニメーション終了後にキャンバスグループを表示
            SystemCanvas.alpha = 1.0f;
            // SpeedUp's raycast, turned off by ShowGiveUpMenu, comes back on together with the
            // menu.
            Singleton<SpeedUp>.Instance.SetRaycast(true);
            SystemCanvas.blocksRaycasts = true; 
            menuPanel.SetActive(true);
        }
    }
    //GiveUpでYesを押されたときのボタン処理
    public void GiveUpYes(BaseButton button)
    {
        if (button.Push)
        {
           // Time is still frozen from ShowMenu when this hands off to GameOver.
           GiveUpwindow.GetComponent<TownWindow>().HideWindow();
           ContinueObj.GameOver();
        }
    }
}
