/*
 * Base of the prepare-screen pages. Init stores the page root and the shared stamp that subclasses
 * look up children from. Every other virtual hook here is empty, so a page overrides only the
 * lifecycle steps it needs.
 */
using UnityEngine;
// 展示diaban的prepareui
public class PreparePagebase
{
    // 当前stage级别
    public ePrepareStage mStageenum;
    // 根目录
    protected GameObject mRoot;
    // 共用组件
    protected PrepareSceneStamp mPrepareStamp;
    public virtual void Init(GameObject _root, PrepareSceneStamp _stamp)
    {
        mRoot = _root;
        mPrepareStamp = _stamp;
    }
    
    public virtual void GameStart()
    {
    }

    // 激活操作
    public virtual void Active()
    {
    }
    // 休眠操作
    public virtual void Sleep()
    {
    }
    public virtual void Update() 
    {
 
    }
    public virtual void OpenArea()
    {
    }
    public virtual void HandleGuide(GuideAnimator _guideAnimator)
    {
    }
    // 销毁操作
    public virtual void Destory()
    {
    }
 
}
