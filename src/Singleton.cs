/*
 * Gives each MonoBehaviour type T one instance found lazily. The first access searches the scene
 * and caches the result in a static field kept per T.
 */
using UnityEngine;

// シングルトンの基底クラス
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    protected static T instance;

    // インスタンスへのゲッター
    public static T Instance
    {
        get
        {
            if (instance == null)
            {

                instance = (T)FindObjectOfType(typeof(T));

                // When no such object exists, an error is logged and null is returned. The search
                // runs again on the next access.
                if (instance == null)
                {
                    Debug.LogError("ここだよ An instance of " + typeof(T) +
                        " is needed in the scene, but there is none.");
                }
            }
            return instance;

        }
    }
}
