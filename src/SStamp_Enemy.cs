/*
 * Inspector data for an enemy: its subtype, which the crystal-bug skill checks, an elite flag, and
 * movement, trigger and shooter settings.
 */
using UnityEngine;

//敌人
public class SStamp_Enemy : SpriteStampBase
{
    public EnemySubType mSubType;
    public bool mIsElite;
    public SBS_NormalMove mNormalMove = new SBS_NormalMove();
    public SBS_SpriteActionTriggerStamp mTrgger = new SBS_SpriteActionTriggerStamp();
    public SBS_Shooter mShooter = new SBS_Shooter();
}
