/*
 * Exposes a public method that destroys this component's GameObject.
 */
using UnityEngine;

public class LockItemBehaviour : MonoBehaviour
{
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
