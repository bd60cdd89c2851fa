/*
 * Links a collider to its sprite's stamp and holds its eTriggerOrHarmType.
 */
using UnityEngine;

//碰撞体标签：指向所属精灵的标签
public class TriggerColliderStamp : MonoBehaviour
{
    public SpriteStampBase mSpriteStampBase;
    public eTriggerOrHarmType mTriggerOrHarmType;
}
