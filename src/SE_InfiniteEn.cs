/*
 * Round-limited skill that sets the main player's pair data to infinite mode during setup and
 * clears that flag again in Destory.
 */
using UnityEngine;

public class SE_InfiniteEn : SkillExecuterBase
{
	protected MHUnit mUnit;
	protected PairData mPairData;
    
	public SE_InfiniteEn()
	{
	}

    protected void SetUpConfig()
    {
        mLiveType = SkillLiveType.Round;
        mLeftRound = mSingleSkillTray.mConfig.runlevel;

        mPairData = mUnit.mainPlayer.mPairData;
        // The flag stays on through Exit, which only broadcasts the end event. Only Destory turns
        // it off.
        mPairData.mIsInfinite = true;
    }

    public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
        base.Initialize(_SingleSkillTray);
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        EventInterface.RegistEventListener(this);
        SetUpConfig();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Destory()
    {
        base.Destory();
        EventInterface.UnRegistEventListener(this);
        // The check covers the case where setup never assigned the pair data, so the flag is reset
        // only when this executer could have set it.
        if (mPairData != null)
        {
            mPairData.mIsInfinite = false;
        }
        mUnit = null;
        mPairData = null;
    }
    public override void Update()
    {

    }
}
