/*
 * Component holding inspector references to four UI root objects.
 */
using UnityEngine;

public class GameUIStamp : MonoBehaviour
{
    public GameObject mOPerator;
    public GameObject mMainUI;
    public GameObject mLevelend;
    public GameObject mBossUI;
}
