/*
 * Gives a skill object a public Destroy method that removes its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleSkill : MonoBehaviour
{
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
