/*
 * Base inspector data for every sprite stamp. mOwner is excluded from serialization, so it stays
 * null until code assigns it.
 */
using UnityEngine;

/// <summary>
/// 精灵标签：预制体上配置精灵的类型、摧毁方式与资源配置
/// </summary>
public class SpriteStampBase : MonoBehaviour
{
    public eEditorSpriteType mBaseType;
    public eDestroyType mDestoryType;
    //资源配置(行为、特效、音效)
    public GameObject mConfigPrefabe;
    public bool mUseDefultZPos;

    [System.NonSerialized]
    public SpriteUnit mOwner;
}
