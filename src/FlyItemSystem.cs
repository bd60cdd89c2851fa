/*
 * Spawns UI_FlyItem pickups that fly from a point toward a currency icon on either the main game
 * UI or the result screen. Init creates a FlyItemLayer under the tk2d UI camera, SetMoudleRes
 * fetches the two screens that supply targets, and SetFlyItemTemp supplies the prefab; all three
 * are needed before any Create call. World-space start points can be carried into the UI camera's
 * space by GetRelatePos, which reuses the offset from the main camera with no scaling.
 * CreateByRewardReturn emits one crystal, then one item per antique, spaced by mTimePre seconds.
 */
using DevTools;
using UnityEngine;

public class FlyItemSystem
{
    protected tk2dCamera mCameraRoot;
    protected GameObject mMainCameraRoot;
    protected GameObject mFlyRoot;

    protected GameObject mFlyItemTemp;
    protected UI_Game_MainUI mMainUI;
    protected UI_Game_ResultEnd mResultEnd;



    /// <summary>
    /// Delay step in seconds between successive items in CreateByRewardReturn.
    /// </summary>
    protected float mTimePre = 0.3f;

    public FlyItemSystem()
    {

    }
    public void Init(tk2dCamera _caerma,GameObject _mainCamera)
    {
        mCameraRoot = _caerma;
        mMainCameraRoot = _mainCamera;

        mFlyRoot = new GameObject();
        mFlyRoot.name = "FlyItemLayer";
        mFlyRoot.SetGameObjectParent(mCameraRoot.transform);
        // Items sit 100 units in front of the UI camera on z.
        mFlyRoot.transform.localPosition = new Vector3(0f,0f,100f);

    }
    public void SetMoudleRes()
    {
        MHUIMgr tMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        if (tMgr != null)
        {
            mMainUI = tMgr.GetUI(eUIType.Game_MainUI) as UI_Game_MainUI;
            mResultEnd = tMgr.GetUI(eUIType.Game_Result) as UI_Game_ResultEnd;
        }
    }
    public void SetFlyItemTemp(GameObject _flyTemp)
    {
        mFlyItemTemp = _flyTemp;
    }
    /// <summary>
    /// The prefab must carry UI_FlyItem; the clone stays unparented until AddFlyItemTo places it.
    /// </summary>
    public UI_FlyItem CreateFlyItem()
    {
        GameObject tFlyItem = GameObject.Instantiate(mFlyItemTemp) as GameObject;
        UI_FlyItem tItem = tFlyItem.GetComponent<UI_FlyItem>();
        return tItem;
    }
    /// <summary>
    /// Items move to the "UI" layer so the UI camera renders them; the start position is set before
    /// StartUIShow launches the flight.
    /// </summary>
    protected UI_FlyItem AddFlyItemTo(eFlyItemType _type, int _score, string _name, Vector3 _targetPos, float _delayTime, Vector3 _orgPos,bool _isoutsoundplay = false)
    {
        UI_FlyItem tItem = CreateFlyItem();
        tItem.mIsPlayOutSound = _isoutsoundplay;

        tItem.gameObject.SetGameObjectParent(mFlyRoot.transform);
        tItem.gameObject.SetGameObjectLayer(LayerMask.NameToLayer("UI"));
        tItem.transform.position = _orgPos;
        tItem.StartUIShow(_type, _score, _name, _targetPos, _delayTime);
        return tItem;

    }
    /// <summary>
    /// The main UI offers crystal and antique targets, the result screen crystal and sun badge; any
    /// other pair, such as SunBadge on the main UI, returns Vector3.zero.
    /// </summary>
    protected Vector3 GetVectorPos(eFlyItemType _type,bool _isMainUI)
    {
        if(_isMainUI)
        {
            switch(_type)
            {
                case eFlyItemType.Crystal:return mMainUI.mCrystalIconSpr.transform.position;
                case eFlyItemType.Antique:return mMainUI.mAntiqueIconSpr.transform.position;
            }
        }
        else
        {
            switch(_type)
            {
                case eFlyItemType.Crystal: return mResultEnd.mIconCrystalSpr.transform.position;
                case eFlyItemType.SunBadge: return mResultEnd.mIconSunSpr.transform.position;
            }
        }

        

        return Vector3.zero;
    }

    /// <summary>
    /// Keeps the offset from the main camera: main camera at (10,0,-10) and _pos (12,3,0) give
    /// (2,3,10); added to a UI camera at (0,0,-20) that is (2,3,-10), then z becomes the fly
    /// layer's z.
    /// </summary>
    protected Vector3 GetRelatePos(Vector3 _pos)
    {
        Vector3 tDist = _pos - mMainCameraRoot.transform.position;
        tDist = mCameraRoot.transform.position + tDist;
        tDist.z = mFlyRoot.transform.position.z;
        return tDist;
    }

    /// <summary>
    /// With _isDelay true and two antiques, the crystal starts at 0 s and the antiques at 0.3 s and
    /// 0.6 s; with _isDelay false all start at 0.
    /// </summary>
    public void CreateByRewardReturn(RewardReturn _rewardReturn, Vector3 _pos, bool _isNeedTanfrom, bool _isMainUI,bool _isDelay = true,bool _isPlayoutSound = true)
    {
        Vector3 tPos = _pos;

        if(_isNeedTanfrom)
        {
            tPos = GetRelatePos(tPos);
        }
        float tTime = 0f;
        float tTimePre = mTimePre;
        if(!_isDelay)
        {
            tTimePre = 0f;
        }

        // 创建水晶
        UI_FlyItem tCrystal = this.AddFlyItemTo(eFlyItemType.Crystal, _rewardReturn.mCrystal, string.Empty, GetVectorPos(eFlyItemType.Crystal,_isMainUI), tTime, tPos);
        // The crystal item is created even when the reward has zero crystals.
        tCrystal.SetLogicData(eFlyItemType.Crystal, _rewardReturn.mCrystal, 0, 0);

        MHGlobalData tGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // This out sound plays once for the crystal, whatever _isPlayoutSound says.
        tGlobal.PlayAudio(eSoundPlay.g_flyitemout, false);
        tTime += tTimePre;

        for(int i=0;i<_rewardReturn.AntiqueData.Count;++i)
        {
            AntiqueData tAntique = _rewardReturn.AntiqueData[i];
            UI_FlyItem tItem = null;
            // An antique plays its own out sound only with a positive delay, so with _isDelay
            // false none do.
            if(tTime > 0f)
            {
                tItem = this.AddFlyItemTo(eFlyItemType.Antique, 0, tAntique.GetSprName(), GetVectorPos(eFlyItemType.Antique,_isMainUI), tTime, tPos, _isPlayoutSound);
            }
            else
            {
                tItem = this.AddFlyItemTo(eFlyItemType.Antique, 0, tAntique.GetSprName(), GetVectorPos(eFlyItemType.Antique,_isMainUI), tTime, tPos,false);
            }
            
            tItem.SetLogicData(eFlyItemType.Antique, 0, tAntique.mLevel, tAntique.mScene);
            tTime += tTimePre;

        }

    }

    public void CreateSingleCrystal(int _score, Vector3 _orgPos, float _delayTime, bool _isNeedTanfrom, bool _isMainUI = false)
    {
        Vector3 tPos = _orgPos;

        if (_isNeedTanfrom)
        {
            tPos = GetRelatePos(tPos);
        }

        UI_FlyItem tItem = this.AddFlyItemTo(eFlyItemType.Crystal, _score, string.Empty, GetVectorPos(eFlyItemType.Crystal, _isMainUI), _delayTime, tPos,false);
        tItem.SetLogicData(eFlyItemType.Crystal, _score, 0, 0);
    }

    public void CreateSingleSunBadge(int _score, Vector3 _orgPos, float _delayTime, bool _isNeedTanfrom, bool _isMainUI = false)
    {
        Vector3 tPos = _orgPos;

        if (_isNeedTanfrom)
        {
            tPos = GetRelatePos(tPos);
        }

        UI_FlyItem tItem = this.AddFlyItemTo(eFlyItemType.SunBadge, _score, string.Empty, GetVectorPos(eFlyItemType.SunBadge, _isMainUI), _delayTime, tPos,false);
        tItem.SetLogicData(eFlyItemType.SunBadge, _score, 0, 0);
    }
    public void CreateSingleAntique(int _level,int _scene,Vector3 _orgPos, float _delayTime = 0f, bool _isNeedTanfrom = true)
    {
        Vector3 tPos = _orgPos;

        if (_isNeedTanfrom)
        {
            tPos = GetRelatePos(tPos);
        }

        string tAntique = AntiqueData.GetSpriteName(_level,_scene);

        // Always targets the main UI antique icon and plays the out sound.
        UI_FlyItem tItem = this.AddFlyItemTo(eFlyItemType.Antique,0,tAntique, GetVectorPos(eFlyItemType.Antique, true), _delayTime, tPos,true);
        tItem.SetLogicData(eFlyItemType.Antique,0,_level,_scene);


    }
}
