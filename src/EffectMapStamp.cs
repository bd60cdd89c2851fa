/*
 * Component holding an inspector-assigned array of EffectStamp components.
 */
using UnityEngine;

//特效表
public class EffectMapStamp : MonoBehaviour
{
    public EffectStamp[] mEffect;
}
