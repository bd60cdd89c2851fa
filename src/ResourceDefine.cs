/*
 * Declares progress states for files, AssetBundle requests and whole packages, reference kinds,
 * asset type tags, shared object ids, and the callback types for finished package and cache loads.
 */
using UnityEngine;

//资源模块的枚举和委托

//资源文件(及本地资源请求)的加载进度
public enum enumResourceFileProgress
{
    /// <summary>
    /// None is 0, so an unassigned field of this type reads as None.
    /// </summary>
    None,
    Wait,
    Loading,
    DependLoading,
    Complete,
    Error,
}

//AssetBundle请求的加载进度
public enum enumResourceBundleProgress
{
    None,
    Wait,
    Loading,
    CompleteFile,
    LoadingData,
    CompleteBundle,
    LoadingDepend,
    LoadingBundleReource,
    AllComplete,
    Error,
}

//资源包的加载进度
public enum enumResourceProgress
{
    /// <summary>
    /// This enum has no None: Loading is 0, so an unassigned field reads as Loading.
    /// </summary>
    Loading,
    Complete,
    Error,
}

//资源引用类型
public enum enumRefrenceType
{
    None,
    Main,
    Sub,
    Depend,
}

//AssetBundle主资源的类型
public enum enumAssetbundleStampType
{
    Character,
    Effect,
    UI,
    Scene,
    Prefab,
    Texture2D,
    Animation,
    Sound,
    Script,
}

//公用物件
public enum eCommonObjs
{
    NormalCrystal,
    AdvancedCrystal,
    CommonSection,
    EndBox,
    Cloud,
    BlackSmokeTransition,
    BlackSmokeMid,
    CrystalBug,
    FlyItem,
}

//资源集合加载完成
public delegate void ResLoadCompleteCollection(ResPackage _package);

//资源缓存加载完成
public delegate void ResCallBackEvent(LoadResCache _cache);
