using UnityEngine; using System.Collections;

public class AntiqueData  {

    //--------------------------------
    /// <summary>
    /// 场景
    /// </summary>
    public int mScene;
    /// <summary>
    /// 层
    /// </summary>
    public int mLevel;

    //--------------------------------
    /// <summary>
    /// 显示ID
    /// </summary>
    public int mShowID = 0;
    
    /// <summary>
    /// 即得的日冕徽章数 
    /// </summary>
    public int mSunBadges= 0;
    /// <summary>
    /// 即得的紫水晶
    /// </summary>
    public int mCrystal = 0;

    public AntiqueData()
    {

    }

    public string GetSprName()
    {
        return "A" + mScene+"_"+mLevel;
    }

    /// <summary>
    /// Parameters are (level, scene) but the name puts scene first, as in GetSprName:
    /// GetSpriteName(2, 3) returns "A3_2".
    /// </summary>
    public static string GetSpriteName(int _level, int _scene)
    {
        return "A" + _scene + "_" + _level;
    }

}
