/*
 * Serializable challenge settings: trigger, challenge and logic types, two object arrays, a time
 * limit and a no-damage flag.
 */
using UnityEngine;

//挑战配置
[System.Serializable]
public class SBS_SpriteChallengeStamp
{
    public eChallengeTriggerType mTriggerType;
    public eChallengeType mChallengeType;
    public eChallengeLogicType mLogicType;
    public GameObject[] mTriggerObjs;
    public GameObject[] mChallengeObjs;
    public float mTimeLimit;
    public bool mNoDamage;
}
