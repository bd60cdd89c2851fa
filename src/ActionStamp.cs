/*
 * Inspector-set component holding a unit's idle, attack and death configuration types.
 */
using UnityEngine;

//行为配置：空闲、攻击、死亡状态
public class ActionStamp : MonoBehaviour
{
    public eConfigIdleType Idle;
    public eConfigAtkType Atk;
    public eConfigDieType Die;
}
