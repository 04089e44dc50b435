/*
 * Hides the boss-arrival notice by deactivating its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>ボス出現テキスト</summary>
public class BossAppearText : MonoBehaviour
{
    public void Hide()
    {
        // Child objects are deactivated too.
        gameObject.SetActive(false);
    }
}
