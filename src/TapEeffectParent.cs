/*
 * Keeps one persistent parent that spawns a TapEffect at every tap and can delete all of them at
 * once.
 */
using UnityEngine;

public class TapEeffectParent : Singleton<TapEeffectParent> {

    [SerializeField]
    private TapEffect effect;

    void Awake () {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TapEffectParent");//シーン中のTapEffectParentオブジェクトを探す
		if(objs.Length > 1)
			Destroy (gameObject);
		else
			DontDestroyOnLoad (gameObject);
	}
    public void ChildDelete(){
        foreach(Transform child in this.gameObject.transform)
        {
            // Destroy is deferred to the end of the frame, so removing children inside this loop
            // does not disturb the iteration.
            Destroy(child.gameObject);
        }
    }
    void Update () 
    {
        //タッチ判定処理
        if( Input.GetMouseButtonDown ( 0 ) )
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            // The mouse position has zero depth, so the converted point lies on the camera plane;
            // z is set to 1 to place the effect.
            pos.z = 1;
            Quaternion rot = transform.rotation;//回転移動の値
            TapEffect _effect = Instantiate( effect ,pos, rot );//生成
            // Parenting each effect here lets ChildDelete remove every live effect.
            _effect.transform.parent = transform;//元親を着ける
        }
    }
}
