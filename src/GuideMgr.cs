/*
 * Runs the tutorial sequence. Start sets step 1, clears the map, shows the guide UI and its first
 * page. When the guide UI ends, a guide section is built for the current step at the camera
 * position. When that section ends, the step advances and the next page is shown, until step 5 is
 * passed and Event_Guide_End is broadcast. Init registers the event listeners and Destory removes
 * them.
 */
using UnityEngine;


public class GuideMgr
{
    public MHGlobalData mGlobalData;
    public MHUnit mUnit;
    public MHMap mMap;
    public MHUIMgr mUIMgr;
    public MHCameraMove mCameraMove;
    public MHSkillMgr mSkillMgr;


    protected UI_Guide mUIGuide;

    protected int mState;

    public GuideMgr()
    {
   
    }

    [EventMethod(0)]
    protected void GuideEnd(Event_UI_GuideEnd _loadEnd)
    {
        // Passes the current step so the section built matches the page just closed.
        mMap.SecrtionMgr.CreateGuideSetion(this.mState, mCameraMove.CameraPos);
    }

    [EventMethod(0)]
    protected void SectionEnd(Event_Game_SectionEnd _loadEnd)
    {
        mState++;
        // Pages 1 to 5 are shown; the SectionEnd that moves the step to 6 ends the guide instead.
        if(mState>5)
        {
            Event_Guide_End e = new Event_Guide_End();
            EventInterface.BroadCastEvent(e);
            return;
        }
        mUIGuide.StartToShow(mState);
    }

    public  void Init()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mSkillMgr = ToolInterface.GetMoudleHandler<MHSkillMgr>();

        EventInterface.RegistEventListener(this);

        this.mState = 0;

    }

    public void Start()
    {
        this.mState = 1;


        mUIGuide = mUIMgr.GetUI(eUIType.Guide) as UI_Guide;
        mMap.SecrtionMgr.ClearCurrentMaps();
        mMap.SecrtionMgr.SetGuidePrepare();
        mUIMgr.ShowUI(eUIType.Guide);
        mUIGuide.StartToShow(mState);


    }

    // Update is called once per frame
    public  void Update()
    {
        
    }

    public void Destory()
    {
        EventInterface.UnRegistEventListener(this);
    }
}
