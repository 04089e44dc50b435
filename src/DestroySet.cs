/*
 * Destroys every object whose 2D collider enters or stays in this trigger, except objects named
 * "dropmaney(Clone)". Unity adds that suffix to instantiated prefab copies, so clones of that
 * prefab survive.
 */
using UnityEngine;

public class DestroySet : MonoBehaviour
{
   /// <summary>
   /// The stay callback also catches objects that were already overlapping the trigger when it
   /// became active.
   /// </summary>
   void OnTriggerStay2D(Collider2D c)
    {
        if (c.gameObject.name == "dropmaney(Clone)")
        {
            return;
        }

            Destroy(c.gameObject);
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.name == "dropmaney(Clone)")
        {
            return;
        }

        Destroy(c.gameObject);
    }
}
