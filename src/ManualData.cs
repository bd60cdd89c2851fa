/*
 * Holds inspector-set options on a scene object: develop mode, editor and purchase toggles,
 * difficulty, challenge, area, group, invincibility and a forced language.
 */
using UnityEngine;

public class ManualData : MonoBehaviour
{
    public DevelopMode mDevelopMode;
    public bool mOpenLevelEditor;
    public int mDifficult;
    public int mChallenge;
    public bool mOpenMainMission;
    public int mAera;
    public int mGroup;
    public bool mIsInvincible;
    public bool mOpenPurchase;

    public eLanguageStr mForceLanguage;
}
