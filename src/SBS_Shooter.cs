/*
 * Serializable enable flag, attack object and float time for shooting.
 */
using UnityEngine;

//射击配置
[System.Serializable]
public class SBS_Shooter
{
    public bool mIsTurn;
    public GameObject mShootAtk;
    public float mShootTime;
}
