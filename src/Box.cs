/*
 * Treasure box behaviour: on Start it caches its body, its animator and the scene's BattleManager,
 * and each frame it plays the open animation once it has stopped falling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Box : MonoBehaviour {
    Rigidbody2D rigid;
    Animator animator;
    Vector2 DropPos;

    //戦闘管理
    BattleManager manager;

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        DropPos = new Vector2(-2.5f, 4.5f);

        //戦闘管理を取るための記述
        manager = FindObjectOfType<BattleManager>();
    }

	// Update is called once per frame
	void Update ()
    {
        // The open trigger is set on every frame this condition holds, not only the first, and a
        // kinematic box never opens.
        if(rigid.velocity.y == 0 && !rigid.isKinematic)
        {
            animator.SetTrigger("open");
        }
	}
    #region void dropmove()
    /// <summary>
    /// 中央に移動させる
    /// </summary>
    void dropmove()
    {
        Vector2 pos = transform.position;
        Vector3 v = DropPos - pos;
        v.Normalize();
        this.transform.position += v * 0.1f;
    }

    void ObjectDestroy()
    {
        Destroy(gameObject);
    }
    #endregion
}
