/*
 * Returns a damage text object to the object pool instead of destroying it.
 */
using UnityEngine;

public class DamageText : MonoBehaviour
{
    public void SetDestroy()
    {
        //プール返却
        Singleton<ObjectPoolManager>.Instance.Destroy(this.gameObject);
    }
}
