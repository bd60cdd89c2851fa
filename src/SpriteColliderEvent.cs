/*
 * Forwards Unity's 2D trigger-stay and collision-stay callbacks, raised each physics step while
 * contact lasts, to optional delegates, passing the configured SpritePlayer as the second
 * argument.
 */
using UnityEngine;

public class SpriteColliderEvent : MonoBehaviour
{
    public SpritePlayer mSpritePlayer = null;
    public CollisionEventDG mCollisionCallBack = null;
    public TriggerEventDG mTriggerCallBack = null;

    void OnTriggerStay2D(Collider2D other)
    {
        if (mTriggerCallBack != null)
        {
            mTriggerCallBack(other, mSpritePlayer);
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (mCollisionCallBack != null)
        {
            mCollisionCallBack(other, mSpritePlayer);
        }
    }
}
