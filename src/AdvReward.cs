/*
 * Shows the reward chest animation and swaps in the prize image. AdvManager sets the prize index
 * and calls Play to start the RewardOpen state. It then polls CheckEndFrame on each tap and calls
 * AnimatinoReset to return to the Reward state while hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvReward : MonoBehaviour
{
    [SerializeField]
    private Sprite [] box;//宝箱画像配列
    [SerializeField]
    private Sprite [] sprite;//中身画像配列
    [SerializeField]
    private Image tex;//表示画像
    private CanvasGroup canvas;
    private int SpriteNum;//表示する報酬番号
    private Animator animator;
    /// <summary>
    /// Start must run before CheckEndFrame, Play or AnimatinoReset, because they use the Animator
    /// and CanvasGroup fetched here.
    /// </summary>
    void Start ()
    {
        animator = GetComponent<Animator>();
        canvas = GetComponent<CanvasGroup>();
    }
    //アニメーション中に画像と表示フラグを変更
    public bool CheckEndFrame(){
        // A normalizedTime below 1 means the current state's first loop is still playing.
        // Meanwhile the prize sprite replaces the chest and the caller's tap is refused.
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f){
            tex.sprite = sprite[SpriteNum];
            return false;
        }   
        canvas.alpha = 0;
        return true;
    }
    //アニメーションのリセットと報酬画像のリセット
    public void AnimatinoReset(){
        canvas.alpha = 0;
        animator.Play("Reward",0,0.0f);
    }
    //アニメーション
    public void Play(){
        canvas.alpha = 1;
        animator.Play("RewardOpen",0,0.0f);
    }
    //報酬番号登録
     public void SetSpriteNum(int value){
        SpriteNum = value;
    }
    //報酬宝箱画像関連
     public void BoxSpriteSet1(){
        tex.sprite = box[0];
    }
     public void BoxSpriteSet2(){
        tex.sprite = box[1];
    }
     public void BoxSpriteSet3(){
        tex.sprite = box[2];
    }
     public void BoxSpriteSet4(){
        tex.sprite = box[3];
    }
    //報酬画像表示
    public void SpriteUpdate(){
        // Indices 0 to 3 match AdvManager's reward types; any other value leaves the image
        // unchanged.
        switch (SpriteNum)
        {
            case 0:
                tex.sprite = sprite[SpriteNum];
                break;
            case 1:
                tex.sprite = sprite[SpriteNum];
                break;
            case 2:
                tex.sprite = sprite[SpriteNum];
                break;
            case 3:
                tex.sprite = sprite[SpriteNum];
                break;
            default:
                break;
        }
    }
}
