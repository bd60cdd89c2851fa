/*
 * Forwards each frame of trigger contact to an optional callback, passing the other collider's
 * GameObject.
 */
using UnityEngine;

public class ColliderEvent : MonoBehaviour
{
    public int mState;

    public ColliderEventCall mCall;

    void OnTriggerStay(Collider other)
    {
        if (mCall != null)
        {
            mCall(other.gameObject);
        }
    }
}
