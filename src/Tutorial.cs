/*
 * Keeps a single scene-persistent tutorial overlay and walks it through town, battle, result and
 * party steps. Awake destroys this object when more than one Tutorial-tagged object exists, and
 * otherwise marks it DontDestroyOnLoad. Update hides every tutorial panel once TutorialEnd is set,
 * and otherwise dispatches on step. BattleTutorialStart, ResuletShow and S_Update each advance
 * step by one, so they must fire in enum order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Tutorial : Singleton<Tutorial>
{
    private enum SettingTutorial
    {
        Town,
        Battle,
        Result,
        Party,
    }
    /// <summary>
    /// WaveManager allows treasure spawns only once the Tutorial PlayerPrefs value reaches this
    /// number, 4.
    /// </summary>
    public enum Name { DAY_2_END = 4 }
    //*******ここからUI系*********
    public bool TutorialEnd;//終わったら次へ
    [SerializeField] private Image UpPanel;
    [SerializeField] private Image DownPanel;
    [SerializeField] private CanvasGroup canvas;
    [SerializeField] private TownTutorial t_Tutorial;//街
    public BattleTutorial b_Tutorial;//バトル
    public ResultTutorial s_Tutorial;//リザルト
    public PartyTutorial p_Tutorial;//PARTY遷移
    [SerializeField]
    private CanvasGroup UpPanelgroup;
    private CanvasGroup collision;
    //*******ここまでUI系*********
    private SettingTutorial step;
	// Use this for initialization
    private void Awake()
    {
        //GameObjectにアタッチされているタグの取得
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Tutorial");
        //データが既に存在すれば削除
        if (objs.Length > 1)
        {
            Destroy(gameObject);
        }
        //存在しなければ、自身を保護
        else
        {
            DontDestroyOnLoad(gameObject);
        }
        // This object's CanvasGroup is the overlay that Update fades and unblocks when the
        // tutorial ends.
        collision = GetComponent<CanvasGroup>();
    }
	void Start ()
    {
        step = SettingTutorial.Town;
	}
	
	// Update is called once per frame
	void Update ()
	{
        //チュートリアルが終了したら
	    if (TutorialEnd)
	    {
            //呼ばれていたらこちらで消す
            collision.alpha = 0;
            // Disabling raycast blocking lets taps reach the game beneath; the return skips step
            // dispatch for as long as TutorialEnd stays true.
            collision.blocksRaycasts = false;
            t_Tutorial.gameObject.SetActive(false);
            b_Tutorial.gameObject.SetActive(false);
            s_Tutorial.gameObject.SetActive(false);
            p_Tutorial.gameObject.SetActive(false);
            return;
	    }
        switch (step)
        {
            case SettingTutorial.Town:
                T_Update();
                break;
            case SettingTutorial.Battle:
                B_Update();
                break;
            case SettingTutorial.Result:
                S_Update();
                break;
            case SettingTutorial.Party:
                P_Update();
                break;
        }
	}
    //パーティ開始
    private void P_Update()
    {
    }

    private void S_Update()
    {
        if (s_Tutorial.end)
        {
            // Advances to Party only after the result tutorial ends and the Town scene is active;
            // until then it rechecks every frame.
            if (SceneManager.GetActiveScene().name == "Town")
            {
                p_Tutorial.Show();
                step++;
            }
        }
    }
    //リザルトチュートリアルの消去
    public void ResultTutorialHide()
    {
        s_Tutorial.Hide();
    }
    private void T_Update()
    {

    }
    //バトル用
    public void BattleTutorialStart()
    {
        if (SceneManager.GetActiveScene().name == "Battle")
        {
            // Pauses scaled time while the battle tutorial is up; the whole call does nothing in
            // any other scene.
            Time.timeScale = 0;
            b_Tutorial.Show();
            DownPanelGroupHide();
            step++;
        }
    }
    private void B_Update()
    {

    }

    //リザルト開始
    public void ResuletShow()
    {
        s_Tutorial.Show();
        // Moves step to Result so S_Update begins polling s_Tutorial.end.
        step ++;
    }

    //デバッグ用Panelを非表示
    public void UpPanelGroupHide()
    {
        UpPanelgroup.alpha = 0;
        UpPanelgroup.blocksRaycasts = false;
    }
    //画面上部にSkip以外に押せるものがアルのでDownの当たり判定を消す
    public void DownPanelGroupHide()
    {
        Color p = DownPanel.color;
        p.a = 0;
        DownPanel.color = p;
        // Clearing raycastTarget keeps the transparent panel from swallowing taps meant for
        // buttons beneath it.
        DownPanel.raycastTarget = false;
    }

    public void PanelGroupHide()
    {
        UpPanelgroup.alpha = 0;
        UpPanelgroup.blocksRaycasts = false;
        Color p = DownPanel.color;
        p.a = 0;
        DownPanel.color = p;
        DownPanel.raycastTarget = false;
    }

    private void PanelAlpha()
    {
        Color p = UpPanel.color;
        // Key checks: the Up and Down arrows each make one panel fully transparent, and M sets
        // both panels to one-third opacity.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            p = UpPanel.color;
            p.a = 0;
            UpPanel.color = p;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            p = DownPanel.color;
            p.a = 0;
            DownPanel.color = p;
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            p = UpPanel.color;
            p.a = 0.33f;
            UpPanel.color = p;

            p = DownPanel.color;
            p.a = 0.33f;
            DownPanel.color = p;
        }
    }
}
