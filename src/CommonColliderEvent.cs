/*
 * Forwards Unity's 2D trigger-stay and collision-stay messages, sent each physics step while
 * contact lasts, to optional delegates so plain classes can react.
 */
using DevTools;
using UnityEngine;



public class CommonColliderEvent : MonoBehaviour
{
    public CommonTriggerEvent2D mTriggerCallBack;
    public CommonCollisionEvent2D mCollisionCallBack;


    void OnTriggerStay2D(Collider2D other)
    {
        if (mTriggerCallBack != null)
        {
            mTriggerCallBack(other);
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (mCollisionCallBack != null)
        {
            mCollisionCallBack(other);
        }
    }
}
