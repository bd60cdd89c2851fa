/*
 * Shows a single guide page, chosen at Init, and runs the action passed to Start each time the
 * guide UI end event arrives. Init registers the listener and Destory unregisters it.
 */
using System;
using UnityEngine;

public class GuideMutMgr
{
    public MHGlobalData mGlobalData;
    public MHUnit mUnit;
    public MHMap mMap;
    public MHUIMgr mUIMgr;
    public MHCameraMove mCameraMove;
    public MHSkillMgr mSkillMgr;

    protected UI_Guide mUIGuide;
    protected System.Action mCallBack;
    protected int mGuideIndex;
    public GuideMutMgr()
    {
    }

    [EventMethod(0)]
    protected void GuideEnd(Event_UI_GuideEnd _loadEnd)
    {
        // The callback is never cleared, so every Event_UI_GuideEnd received while registered
        // calls it again.
        if (mCallBack != null)
        {
            mCallBack();
        }
    }

    public void Init(int _index)
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mSkillMgr = ToolInterface.GetMoudleHandler<MHSkillMgr>();

        EventInterface.RegistEventListener(this);
        mGuideIndex = _index;
    }

    public void Start(System.Action _action)
    {
        mUIGuide = mUIMgr.GetUI(eUIType.Guide) as UI_Guide;
        mUIMgr.ShowUI(eUIType.Guide);
        mUIGuide.StartToShow(mGuideIndex);
        mCallBack = _action;
    }

    // Update is called once per frame
    public void Update()
    {

    }

    public void Destory()
    {
        EventInterface.UnRegistEventListener(this);
    }
}
