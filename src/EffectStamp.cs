/*
 * Component that tags its GameObject with one eEffectType value.
 */
using UnityEngine;

//特效
public class EffectStamp : MonoBehaviour
{
    public eEffectType mEffectType;
}
