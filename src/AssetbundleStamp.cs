/*
 * Data-only component recording a bundle's stamp type, the mMainPre string, arrays of dependency
 * and sub-resource names, and materials alongside property names.
 */
using UnityEngine;

/// <summary>
/// AssetBundle资源戳，打包时写入包内(DependentAssetbundleStamp)
/// 记录主资源、依赖包和子资源(贴图)
/// </summary>
public class AssetbundleStamp : MonoBehaviour
{
    public enumAssetbundleStampType mType;
    public string mMainPre;
    public string[] mDependName;
    public string[] mSubReourceName;
    public Material[] mMaterial;
    public string[] mPropertyName;
}
