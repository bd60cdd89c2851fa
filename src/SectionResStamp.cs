/*
 * Prefab references for one section: ground, far-layer objects, section pieces, fly effects, side
 * attacker and boss.
 */
using UnityEngine;

public class SectionResStamp : MonoBehaviour
{
    public GameObject mGound;
    public GameObject[] mFarObjList;
    public GameObject[] mSectionList;
    public GameObject mFlyEffects;
    public GameObject mSideAtker;
    public GameObject mBoss;
}
