/*
 * Moves a treasure icon along its own up axis at removeSpeed: upward after SetUpMove, downward
 * after SetRemove, which takes precedence. Removal destroys the object once its local y drops
 * below -260. Objects set to Adv skip all movement, and their timer never advances.
 */
using UnityEngine;

public class ResultTreasure : MonoBehaviour
{
    [SerializeField] private float removeSpeed;

    float countTime;

    private enum Type
    {
        Battle,
        Adv//広告か戦闘によるドロップかによって、使っている変数が変わる
    }

    [SerializeField] Type type;

    bool isUpMove;

    bool isRemove;//false:Othar true:Remove

    void Update()
    {
        if (type == Type.Adv)
            return;

        countTime += Time.deltaTime;

        if(isRemove)
        {
            RemoveUpdate();
            if(transform.localPosition.y < -260)
            {
                Destroy(gameObject);
            }
            return;
        }

        if(isUpMove)
        {
            UpMove();
        }
    }

    void SetUpMove()
    {
        isUpMove = true;
    }

    void SetRemove()
    {
        isRemove = true;
    }

    void UpMove()
    {
        transform.position += transform.up * Time.deltaTime * removeSpeed;
    }

    void RemoveUpdate()
    {

        transform.position += transform.up * -1f * Time.deltaTime * removeSpeed;
    }
}
