/*
 * Flies a unit along its heading while it keeps turning to face the main player's root transform.
 * Create sets the initial direction and facing, then starts continuous tracking. Each active
 * Update runs base movement and also pushes mMoveRoot along GetDirect at mSpeed per fixed step.
 * Turning stops once the unit is within 100 units right of the player.
 */
using UnityEngine;

/// <summary>
/// 跟踪人物的头
/// </summary>
public class EH_2DMoveTraceHead : EH_2DMoveBase
{
    private SpriteUnit mSpriteUnit;
    private SpritePair mSpritePair;
    private MHUnit mUnit;

    public UnityEngine.Vector3 mDirect = UnityEngine.Vector3.left;
    public void Init(SpriteUnit _unit)
    {
        mSpriteUnit = _unit;
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mSpritePair = mUnit.mainPlayer;
    }

    protected void UpdateMove()
    {
        Vector3 direct=GetDirect();
		// z is zeroed so that the extra step never changes depth.
		direct.z =0f;
        Vector3 rootPos = mMoveRoot.transform.position;
        rootPos += direct * mSpeed * TimeMgr.fiexeddeltaTime;
        mMoveRoot.transform.position = rootPos;
        // After this threshold the unit keeps its last heading instead of tracking the player.
        if(rootPos.x <= mSpritePair.mRoot.transform.position.x+100f)
        {
            StopRotate();
        }
    }
    private void Create()
    {        
        MoveDirectionInput(mDirect);
        FaceDirect(mDirect);
        StartToFaceTransform(mSpritePair.mRoot.transform);
    }

    public override void CreateEnd()
    {
        Create();
    }

    public override void StopMove()
    {
        base.StopMove();
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
    }

    public override void Destory()
    {
        base.Destory();
        mSpriteUnit = null;
    }

    public override void Update()
    {
        if (mSpriteUnit.mTriggerActive)
        {
            base.Update();
            //平移 + 上下 移动
            UpdateMove();
        }
    }

    public override void StopMisstion()
    {
        base.StopMisstion();
    }
}
