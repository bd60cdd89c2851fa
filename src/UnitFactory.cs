/*
 * Builds the player units and helper transforms under a single "Units" root parented to the global
 * display root. Init must run first: it fetches the global modules, creates the root and takes the
 * global loading cache that supplies prefabs. CreatePlayerPair instantiates the male player,
 * female player and pair prefabs, places each at z 405 and joins them in a SpritePair.
 * CreateTraceLocation builds a parent with three child points around it. Destory destroys the root
 * together with everything created under it.
 */
using UnityEngine;

public class UnitFactory
{
    private MHGlobalData mGlobalData = null;
    private MHGlobalRes mGlobalRes = null;
    private LoadResCache mCache = null;
    private LoadResCache mGlobeCache = null;

    //UnitRes,加载windows资源
    private UnitResHold mUnitRes = null;
    //Unity的Root
    private GameObject mUnityRoot = null;

    private int mAddID = 0;

    public void Init()
    {
        mAddID = 0;

        mCache = ToolInterface.GetCurretResCahce();

        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGlobalRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();

        mUnityRoot = new GameObject();
        mUnityRoot.name = "Units";
        mUnityRoot.SetGameObjectParent(mGlobalData.mDisplayRoot.transform);

        mGlobeCache = mGlobalRes.LoadingCache;

    }

    public void Reset()
    {
        mAddID = 0;
    }

    //创建自动战斗玩家组合
    public SpritePair CreatePlayerPair()
    {
        GameObject onego = mGlobeCache.GetRes(ResNameTable.Role_Prefab_MainRoleM) as GameObject;
        //创建玩家
        SpritePlayer playerm = CreatePlayer(onego, "Player_man");
        // The male player gets mGender 1 and the female player gets 0.
        playerm.mGender = 1;
        onego = mGlobeCache.GetRes(ResNameTable.Role_Prefab_MainRoleW) as GameObject;
        SpritePlayer playerw = CreatePlayer(onego, "Player_woman");
        playerw.mGender = 0;
        //创建Pair
        SpritePair pair = CreatePair();
        pair.SetPlayer(playerm, playerw);

        return pair;
    }

    private SpritePair CreatePair()
    {
        GameObject go = mGlobeCache.GetRes(ResNameTable.Role_Prefab_PlayerPair) as GameObject;
        // The cached prefab is cloned, so the cached asset itself is never placed in the scene.
        GameObject go2 = GameObject.Instantiate<GameObject>(go);
        SpritePair au = new SpritePair(eSpriteType.Pair);
        au.Create(go2);

        au.mRoot.name = "PlayerPair";
        au.mRoot.SetGameObjectParent(mUnityRoot.transform);

        Vector3 pos = new Vector3();
        pos.x = 0;
        pos.y = 0;
        pos.z = 405f;

        au.mRoot.transform.position = pos;
        return au;
    }

    private SpritePlayer CreatePlayer(GameObject _go, string _name)
    {
        GameObject go2 = GameObject.Instantiate<GameObject>(_go);
        SpritePlayer au = new SpritePlayer(eSpriteType.Player);
        au.Create(go2);

        au.mRoot.name = _name;
        au.mRoot.SetGameObjectParent(mUnityRoot.transform);

        Vector3 pos = new Vector3();
        pos.x = 0;
        pos.y = 0;
        pos.z = 405f;

        au.mRoot.transform.position = pos;
        return au;
    }

    //创建一个挂载轨迹的对象 追踪形式
    public GameObject CreateTraceLocation(float _distance)
    {
        //创建轨迹父对象
        GameObject Trace = new GameObject();
        Trace.name = "Trace";
        Trace.SetGameObjectParent(mUnityRoot.transform);

        GameObject tempgo = null;
        //创建Up
        tempgo = new GameObject();
        tempgo.name = "Trace1";
        tempgo.SetGameObjectParent(Trace.transform);
        // GetPosByAngle turns an angle into a point at _distance. With _distance 2, the three
        // children land at (-2,0,0), (0,2,0) and (2,0,0) in the parent's local space.
        tempgo.transform.localPosition = GetPosByAngle(90, _distance);
        //创建middle
        tempgo = new GameObject();
        tempgo.name = "Trace2";
        tempgo.SetGameObjectParent(Trace.transform);
        tempgo.transform.localPosition = GetPosByAngle(0, _distance);
        //创建down
        tempgo = new GameObject();
        tempgo.name = "Trace3";
        tempgo.SetGameObjectParent(Trace.transform);
        tempgo.transform.localPosition = GetPosByAngle(-90, _distance);
        return Trace;
    }

    /// <summary>
    /// Builds the direction (-sin, cos, 0), so 0 degrees points along +y and positive angles turn
    /// counterclockwise toward -x. The vector already has length 1 before Normalize, and scaling by
    /// _distance sets the offset; for example, 90 degrees gives (-1,0,0).
    /// </summary>
    private Vector3 GetPosByAngle(float _angle, float _distance)
    {
        float _fangle = _angle * Mathf.Deg2Rad;
        float sin = Mathf.Sin(_fangle);
        float cos = Mathf.Cos(_fangle);
        Vector3 vv = new Vector3(-sin, cos, 0);
        vv.Normalize();
        vv *= _distance;
        return vv;
    }

    public void Destory()
    {
        // Destroying the root also removes the players, the pair and the trace objects parented
        // under it.
        GameObject.Destroy(mUnityRoot);

        mGlobalData = null; 
        mGlobalRes = null;
        mCache = null;

        mGlobeCache = null;
        mUnitRes = null;
    }
}
