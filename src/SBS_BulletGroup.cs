/*
 * Serializable pairing of a float weight with an array of bullet data entries.
 */
using UnityEngine;

//弹幕组，按权重选出
[System.Serializable]
public class SBS_BulletGroup
{
    public float mWeight;
    public SBS_BulletData[] mDatas;
}
