/*
 * Serializable trigger settings: an enable flag, a trigger type, a distance and an object array.
 */
using UnityEngine;

//行为触发配置
[System.Serializable]
public class SBS_SpriteActionTriggerStamp
{
    public bool mIsTurn;
    public eActionTriggerType mType;
    public float mTirggerDistance;
    public GameObject[] mDeadObjs;
}
