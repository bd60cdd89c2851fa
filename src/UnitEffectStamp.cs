using UnityEngine;

//单位的特效配置
public class UnitEffectStamp : MonoBehaviour
{
    public GameObject mAppearPlay;
    public GameObject mVanishPlay;
    public GameObject mHitPlay;
    public GameObject mPlayerHit;
    public GameObject mBackUpEft1;
    public GameObject mBackUpEft2;
}
