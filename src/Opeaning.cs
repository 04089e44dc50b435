/*
 * Drives the intro from the object's own Animator: each frame Update reads layer 0's current
 * state, and a normalizedTime of 1.0 or more means the scene's clip has finished. The count field
 * picks which scene a click applies to. The triggerCount field records that the cursor has already
 * been told to show for that scene. Sounds, music and the scene change go through the AudioManager
 * and SceneLoader singletons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Opeaning : MonoBehaviour
{
    Animator animator;

    /// <summary>
    /// Its own Animator must have show and hide triggers; it is looked up with GetComponent on
    /// every use.
    /// </summary>
    [SerializeField]
    GameObject cursor_s;

    //クリックごとのカウント
    int count;

    //クリックトリガーの回数
    int triggerCount;

    bool scene1, scene2, scene3;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        count = 1;
        cursor_s.GetComponent<Animator>().SetTrigger("hide");
    }
    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        //アニメーションが終わったら
        if (state.normalizedTime >= 1.0f && triggerCount == 0)
        {
            cursor_s.GetComponent<Animator>().SetTrigger("show");
            // A nonzero triggerCount keeps show from being sent again on every later frame of the
            // ended clip.
            triggerCount++;
        }

        //マウスで画面をクリックしたとき
        if (Input.GetMouseButtonDown(0))
        {
            //1回目
            if (count == 1)
            {
                //アニメーションが終わるフレームより前なら、最後までスキップ
                if (state.normalizedTime < 1.0f)
                {
                    // Incrementing triggerCount below stops the end-of-clip check from sending
                    // show a second time on the next frame.
                    animator.Play("scene1", 0, 1.0f);  //ステートスキップして最後までいく
                    cursor_s.GetComponent<Animator>().SetTrigger("show");
                    triggerCount++;
                }
                else
                {
                    //アニメーションが終了したら
                    cursor_s.GetComponent<Animator>().SetTrigger("hide");
                    Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
                    animator.SetTrigger("Check1");
                    triggerCount = 0;
                    // count becomes 2 here and 3 in the second branch; any value above 2 falls
                    // into the last branch.
                    count++;
                }
            }
            //2回目
            else if (count == 2)
            {
                //アニメーションが終わるフレームより前なら、最後までスキップ
                if (state.normalizedTime < 1.0f)
                {
                    animator.Play("scene2", 0, 1.0f);  //ステートスキップして最後までいく
                    cursor_s.GetComponent<Animator>().SetTrigger("show");
                    triggerCount++;
                }
                else
                {
                    //アニメーションが終了したら
                    cursor_s.GetComponent<Animator>().SetTrigger("hide");
                    Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
                    animator.SetTrigger("Check2");
                    triggerCount = 0;
                    count++;
                }
            }
            //3回目
            else
            {
                //アニメーションが終わるフレームより前なら、最後までスキップ
                if (state.normalizedTime < 1.0f)
                {
                    animator.Play("scene3", 0, 1.0f);  //ステートスキップして最後までいく
                    cursor_s.GetComponent<Animator>().SetTrigger("show");
                    triggerCount++;
                }
                else
                {
                    //アニメーションが終了したら
                    triggerCount = 0;
                    // Unlike the earlier scenes, this click sends no Check trigger and leaves
                    // count unchanged.
                    Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
                    Singleton<AudioManager>.Instance.StopBGM();
                    Singleton<SceneLoader>.Instance.SetLoadScene("NameInput");
                }
            }
        }
    }
    //シーン１のアニメーションが終わったらフラグを立てる。Animationイベントから呼び出し
    public void Scene1End()
    {
        scene1 = true;
    }

    //シーン２のアニメーションが終わったらフラグを立てる。Animationイベントから呼び出し
    public void Scene2End()
    {
        scene2 = true;
    }

    //シーン３のアニメーションが終わったらフラグを立てる。Animationイベントから呼び出し
    public void Scene3End()
    {
        scene3 = true;
    }

    //サウンドの呼び出し
    public void OpeaningSE()
    {
        // The opening effect, not the Enter sound that every advancing click plays.
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.OPEANING);
    }
}
