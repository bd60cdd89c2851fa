/*
 * Prefab references for shared objects: three skull-fly variants, normal and advanced crystals, a
 * common section, an end box, a cloud, two black-smoke objects, the crystal bug and a fly item.
 */
using UnityEngine;

/// <summary>
/// 公用物件资源戳
/// </summary>
public class mCommonStuffStamp : MonoBehaviour
{
    public GameObject mSkullFly1;
    public GameObject mSkullFly2;
    public GameObject mSkullFly3;
    public GameObject mNormalCrystal;
    public GameObject mAdvancedCrystal;
    public GameObject mCommonSection;
    public GameObject mEndBox;
    public GameObject mCloud;
    public GameObject mBlackSmokeTransition;
    public GameObject mBlackSmokeMid;
    public GameObject mCrystalBug;
    public GameObject mFlyItem;
}
