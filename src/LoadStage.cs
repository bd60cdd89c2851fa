/*
 * Loading stage that takes its resource cache from the stage data and asks for the cache's local
 * resource table to be loaded. When loading finishes it stores the request, builds the cache
 * lookup and exits. An empty table exits at once, without any request.
 */
using UnityEngine;

/// <summary>
/// 整个游戏Loading界面
/// loading界面的纹理和ui的纹理放一张，否则会有额外的critical,彻底消除
/// </summary>
public class LoadStage : LoadStageBase
{
	//所有需要预先加载图片
	private LoadResCache mCahce;
    public LoadStage()
        : base(eStageTable.Loading.ToString())
    {
    }
    public void ResBack(ResourceLocalRequest _request)
    {
        mCahce.mResRequest = _request;
        // The lookup is built only after the request is stored, because it reads from that
        // request.
        mCahce.InitDictionary();
        Exit();
    }
	public override void Start()
	{
        base.Start();
        eStageTable tStage = ToolCore.StringToEnum<eStageTable>(mLoadStage.stageType);
        mCahce = mLoadStage.LoadingCache;
        if (mCahce.mResTable.Count <= 0)
        {
            Exit();
            return;
        }
        Interface.Call(new IT_Resource_RequestLocal() { mResTable = mCahce.mResTable, mCallBack = ResBack });
        
	}
}
