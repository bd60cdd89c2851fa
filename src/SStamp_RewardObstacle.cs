/*
 * Inspector data for an obstacle reward: its subtype, linked objects and movement settings.
 */
using UnityEngine;

//障碍奖励
public class SStamp_RewardObstacle : SpriteStampBase
{
    public RewardObstacleSubType mSubType;
    public GameObject[] mLinkObj;
    public SBS_NormalMove mNormalMove = new SBS_NormalMove();
}
