/*
 * Per-unit sound objects for attack, background, shooting and trigger cues.
 */
using UnityEngine;

//单位的音效配置
public class SoundStamp : MonoBehaviour
{
    public GameObject mAttackSound;
    public GameObject mBacksound1;
    public GameObject mShootSound;
    public GameObject mTriggerSound;
}
