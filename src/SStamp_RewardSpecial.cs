/*
 * Inspector data for a special reward: its subtype, linked objects and shooter settings.
 */
using UnityEngine;

//特殊奖励(各种花)
public class SStamp_RewardSpecial : SpriteStampBase
{
    public RewardSpecialSubType mSubType;
    public GameObject[] mLinkObjs;
    public SBS_Shooter mShooter = new SBS_Shooter();
}
