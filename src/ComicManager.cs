/*
 * Shows a comic when the player first reaches the opening stage of an area, and freezes the game
 * while it plays. Check decides whether a comic applies and which one. Set instantiates the prefab
 * under comicParent, sets timeScale to 0 and starts its Scene animation. Update then drives
 * ComicAnimation until a click closes the comic and restores the game speed.
 */
using UnityEngine;

public class ComicManager : MonoBehaviour
{
    const string AnimationName = "Scene";
    [SerializeField]
    private Animator cursor;
    GameObject createComicObj;

    [SerializeField]
    Transform comicParent;
    [SerializeField]
    private BattleTutorial bt;

    bool isSkip;
    int comicIndex;
    int nowAnimatinoScene;
    bool isComic = false;
    /// <summary>
    /// Delay before clicks are accepted; it is reset to 300 each time a comic closes.
    /// </summary>
    float WaitTime = 300;

    private void Awake()
    {

    }

    private void Update()
    {
        if (isComic)
        {
            ComicAnimation();
        }
    }

    public void isSkipTrue()
    {
        isSkip = true;
    }

    void ComicAnimation()
    {
        
        {
            // Time.unscaledTime is used because timeScale is 0 while a comic shows; clicks are
            // ignored until WaitTime falls to 0 or below.
            WaitTime -= Time.unscaledTime;
            if (WaitTime > 0)
            {
                return;
            }

            //クリックした時
            AnimatorStateInfo stateInfo = createComicObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            if (Input.GetMouseButtonDown(0))
            {
                // A click before the animation ends jumps it to its last frame and shows the
                // cursor; a click after it ends closes the comic.
                if (stateInfo.normalizedTime >= 1.0f) //再生時間が超えたら
                {

                    {
                        nowAnimatinoScene++;
                        if (nowAnimatinoScene >= 1)
                        {
                            createComicObj.SetActive(false);
                            createComicObj.GetComponent<CanvasGroup>().alpha = 0;
                            Destroy(createComicObj);
                            nowAnimatinoScene = 0;
                            comicIndex++;
                            // Restores the speed chosen in SpeedUp, but keeps the game frozen when
                            // the Tutorial setting is 1.
                            Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();
                            isComic = false;
                            isSkip = false;
                            WaitTime = 300;
                            if (PlayerPrefs.GetInt("Tutorial", 0) == 1)
                            {
                                Time.timeScale = 0f;
                            }
                            this.gameObject.SetActive(false);
                        }
                        else
                        {
                            createComicObj.GetComponent<Animator>().Play(AnimationName, 0, 0.0f);
                        }
                    }
                }
                else
                {
                    createComicObj.GetComponent<Animator>().Play(AnimationName, 0, 1.0f);
                    cursor.SetTrigger("show");
                }
            }
        }
    }

    public void Check(int reachingstage)
    {
        // Only stages at or past the stored MaxStage can show a comic, so replaying an earlier
        // stage shows nothing.
        if (reachingstage < Singleton<DataManager>.Instance.clientData.userInfo.MaxStage)
        {
            return;
        }

        //コミックマネージャーをタイトルシーンの時のみ使います
        int num=reachingstage;
        int onceNum = num % 10;
        num = num/ 10;
        comicIndex = num % 10;
        // Only stages whose units digit is 1 open a comic. Stage 21 gives comicIndex 2 and loads
        // prefab Comic/3. Stage 101 has tens digit 0, so comicIndex becomes 10 and loads Comic/11.
        // Stage 1 keeps 0 and loads Comic/1.
        if (onceNum == 1)
        {
            if(comicIndex == 0 && reachingstage != 1)
            {
                comicIndex = 10;
            }
            Set();
        }
    }


    void Set()
    {
        this.gameObject.SetActive(true);
        GameObject comicPrefab = Resources.Load<GameObject>("Prefabs/_Temporary/Comic/" + (comicIndex + 1));
        createComicObj = Instantiate(comicPrefab);
        createComicObj.transform.SetParent(comicParent);
        createComicObj.transform.localPosition = Vector2.zero;
        createComicObj.transform.localScale = Vector3.one;
        Time.timeScale = 0f;
        isComic = true;
        createComicObj.SetActive(true);
        createComicObj.GetComponent<CanvasGroup>().alpha = 1;
        createComicObj.GetComponent<Animator>().Play(AnimationName, 0, 0.0f);
    }
}
