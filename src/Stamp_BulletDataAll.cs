/*
 * Holds bullet group arrays for low, middle and high difficulty.
 */
using UnityEngine;

//按难度分的弹幕组
public class Stamp_BulletDataAll : MonoBehaviour
{
    public SBS_BulletGroup[] mLowGroups;
    public SBS_BulletGroup[] mMidGroups;
    public SBS_BulletGroup[] mHeightGroups;
}
