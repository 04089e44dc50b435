/*
 * Tap effect that removes its own object when Destroy is called.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour {
        
    //エフェクトプレハブのアニメ終了時に呼び出し削除
    public void Destroy()
    {
        Destroy( gameObject ); 
    }
}
