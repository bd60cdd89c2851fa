/*
 * Component holding inspector references to a ship body, ground and five structure root objects.
 */
using UnityEngine;

public class PrepareSceneStamp : MonoBehaviour
{
    public GameObject mShipBody;
    public GameObject mGround;
    public GameObject mCommodityStruct;
    public GameObject mSkillBuyStruct;
    public GameObject mSkillExptStruct;
    public GameObject mChestStruct;
    public GameObject mMainMissionStruct;
}
