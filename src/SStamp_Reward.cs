/*
 * Inspector data for a crystal reward, holding only its subtype.
 */
using UnityEngine;

//水晶奖励
public class SStamp_Reward : SpriteStampBase
{
    public RewardCrystalSubType mSubType;
}
