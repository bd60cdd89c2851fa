/*
 * Inspector data for a trap: its subtype, a numeric value, linked objects, and movement,
 * action-trigger and shooter settings.
 */
using UnityEngine;

//陷阱
public class SStamp_Trap : SpriteStampBase
{
    public eSubTrapType mSubType;
    public float mValue;
    public GameObject[] mLinkObj;
    public SBS_NormalMove mNormalMove = new SBS_NormalMove();
    public SBS_SpriteActionTriggerStamp mTrgger = new SBS_SpriteActionTriggerStamp();
    public SBS_Shooter mShooter = new SBS_Shooter();
}
