/*
 * Destroys any object tagged magic or skill as its collider leaves this trigger area.
 */
using UnityEngine;

public class DestroyArea : MonoBehaviour
{
    void OnTriggerExit2D(Collider2D c)
    {
        if(c.tag == "magic")
        {
            Destroy(c.gameObject);
        }
        if(c.tag == "skill")
        {
            Destroy(c.gameObject);
        }
    }
}
