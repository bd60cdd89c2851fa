/*
 * Inspector data for a spawner: sub-object prefabs, a time, a count and action-trigger settings.
 */
using UnityEngine;

//生成器：间隔时间生成子物体
public class SStamp_Generate : SpriteStampBase
{
    public GameObject[] mSubObjects;
    public float mComeTime;
    public int mComeCount;
    public SBS_SpriteActionTriggerStamp mTrgger = new SBS_SpriteActionTriggerStamp();
}
