/*
 * Inspector data for a trigger: its result type, plus action-trigger and challenge settings.
 */
using UnityEngine;

//触发器
public class SStamp_Trigger : SpriteStampBase
{
    public eEditorTriggerResult mTriggerResult;
    public SBS_SpriteActionTriggerStamp mTrgger = new SBS_SpriteActionTriggerStamp();
    public SBS_SpriteChallengeStamp mChallenge = new SBS_SpriteChallengeStamp();
}
