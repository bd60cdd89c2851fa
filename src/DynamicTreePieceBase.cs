/*
 * One quad segment of a trunk mesh. CreateMesh reserves four vertices, UVs and two triangles in
 * the shared creator, and SetGrowValue later rewrites those vertices through mRenderData, which
 * must be that same creator. The start edge reuses the two vertices appended just before this
 * piece, so pieces must be created in order along the trunk. Start and ReverseStart begin growing
 * (state 1) or shrinking (state 2), which Update advances each frame. During growth, Update fires
 * attached triggers to start child trunks. Subclasses change only the end edge, through
 * GetEndSide.
 */
using UnityEngine;
using System.Collections.Generic;

//树干上的一个片段：四个顶点，起始边接在上一段的结束边上，结束边从起始边长到目标边
public class DynamicTreePieceBase
{
    public eTreePieceType mTypePiece;
    public int mID;
    public DynamicTreeTrunkBase mTrunkParent;

    public float mGrowTime;
    public float mLogicHeight;
    public float mUVHeight = 50;
    public float mUVWidth = 50;

    public Vector3 mRootStartPoint;
    public Vector3 mTargetPoint;
    public Vector3 mThunkGrowDirect;
    public DynameicDataCreater mRenderData;

    public int mState;                  //0等待 1生长 2回缩 3结束

    protected int mVecticeBegin;
    protected int mPreOneIndex;         //上一段结束边(第一段为树干根部)
    protected int mPreTwoIndex;
    protected float mRunTime;
    protected List<DynamicPieceTrigger> mTriggerList = new List<DynamicPieceTrigger>();

    public virtual void Init()
    {
    }

    //目标边
    protected virtual void GetEndSide(out Vector3 _left, out Vector3 _right)
    {
        // The base end edge has zero width, so the quad narrows to a point at the target.
        GetSide(mTargetPoint, GetDirect(), 0, out _left, out _right);
    }

    protected Vector3 GetDirect()
    {
        Vector3 dir = mTargetPoint - mRootStartPoint;
        // Falls back to the trunk's growth direction when start and target coincide, avoiding a
        // zero vector.
        if (dir.sqrMagnitude <= 0.0f)
        {
            return mThunkGrowDirect.normalized;
        }
        return dir.normalized;
    }

    protected void GetSide(Vector3 _center, Vector3 _dir, float _width, out Vector3 _left, out Vector3 _right)
    {
        // Crossing with forward gives the in-plane perpendicular. For dir (0,1,0), side is
        // (1,0,0); with width 100 and center at the origin, left is (-50,0) and right is (50,0).
        Vector3 side = Vector3.Cross(_dir, Vector3.forward).normalized;
        _left = _center - side * _width * 0.5f;
        _right = _center + side * _width * 0.5f;
    }

    public void AddTrigger(DynamicPieceTrigger _trigger)
    {
        mTriggerList.Add(_trigger);
    }

    public virtual void CreateMesh(DynameicDataCreater _creater, ThunkMeshData _meshData)
    {
        // Vertex order within a piece is start-left, start-right, end-left, end-right, so the two
        // vertices just before this piece are the previous piece's end edge.
        mVecticeBegin = _creater.mVertices.Count;
        mPreOneIndex = mVecticeBegin - 2;
        mPreTwoIndex = mVecticeBegin - 1;

        Vector3 root = mTrunkParent.mGrowPos;
        // V is the distance from the trunk's grow position divided by mUVHeight, so the texture
        // tiles every 50 units by default. A start 100 away and a target 150 away give V values of
        // 2 and 3.
        float v1 = Vector3.Distance(root, mRootStartPoint) / mUVHeight;
        float v2 = Vector3.Distance(root, mTargetPoint) / mUVHeight;

        for (int i = 0; i < 4; i++)
        {
            _creater.mVertices.Add(Vector3.zero);
            _creater.mColors.Add(Color.white);
        }
        _creater.mUVs.Add(new Vector2(0.0f, v1));
        _creater.mUVs.Add(new Vector2(1.0f, v1));
        _creater.mUVs.Add(new Vector2(0.0f, v2));
        _creater.mUVs.Add(new Vector2(1.0f, v2));

        // Two triangles, (0,2,1) and (1,2,3), cover the quad from the start edge to the end edge.
        _creater.mTriangles.Add(mVecticeBegin + 0);
        _creater.mTriangles.Add(mVecticeBegin + 2);
        _creater.mTriangles.Add(mVecticeBegin + 1);
        _creater.mTriangles.Add(mVecticeBegin + 1);
        _creater.mTriangles.Add(mVecticeBegin + 2);
        _creater.mTriangles.Add(mVecticeBegin + 3);

        // Keeps the trunk-level counters in step with what was appended.
        _meshData.mVecticeNumber += 4;
        _meshData.mTrianglesNumber += 6;
    }

    //所有顶点收到一点（未生长）
    public void SetVeciceToPoint(Vector3 _point)
    {
        // Depth is trunk id times 0.1, so trunk 3 is drawn at z 0.3 and trunks layer by id.
        _point.z = mTrunkParent.mTrunkID * 0.1f;
        for (int i = 0; i < 4; i++)
        {
            mRenderData.mVertices[mVecticeBegin + i] = _point;
        }
    }

    //按生长进度设置顶点
    protected void SetGrowValue(float _value)
    {
        List<Vector3> datas = mRenderData.mVertices;
        // The start edge is read live from the previous piece's end vertices, so it follows them
        // as they move.
        Vector3 sl = datas[mPreOneIndex];
        Vector3 sr = datas[mPreTwoIndex];
        Vector3 el, er;
        GetEndSide(out el, out er);

        float z = mTrunkParent.mTrunkID * 0.1f;
        // At 0 the end edge lies on the start edge and the quad is flat; at 1 it reaches the full
        // target edge.
        el = Vector3.Lerp(sl, el, _value);
        er = Vector3.Lerp(sr, er, _value);
        el.z = z;
        er.z = z;

        datas[mVecticeBegin + 0] = sl;
        datas[mVecticeBegin + 1] = sr;
        datas[mVecticeBegin + 2] = el;
        datas[mVecticeBegin + 3] = er;
    }

    public virtual void Start()
    {
        mState = 1;
        mRunTime = 0;
        // Collapses the quad onto its start edge before growth begins.
        SetGrowValue(0);
    }

    public virtual void ReverseStart()
    {
        mState = 2;
        mRunTime = 0;
        // Shrinking starts from full size.
        SetGrowValue(1);
    }

    public virtual void Update()
    {
        // Only states 1 and 2 animate; states 0 and 3 are idle.
        if (mState != 1 && mState != 2)
        {
            return;
        }
        mRunTime += TimeMgr.deltaTime;
        // A zero or negative grow time completes in one frame. With mGrowTime 2, a run time of 0.5
        // gives 0.25.
        float value = (mGrowTime > 0.0f) ? Mathf.Clamp01(mRunTime / mGrowTime) : 1.0f;

        if (mState == 1)
        {
            SetGrowValue(value);
            for (int i = 0; i < mTriggerList.Count; i++)
            {
                DynamicPieceTrigger trigger = mTriggerList[i];
                // A trigger at 0.5 starts its trunk on the first frame progress reaches 0.5, and
                // mIsDone stops it from firing again. Shrinking fires no triggers.
                if (!trigger.mIsDone && value >= trigger.mGrowthTime)
                {
                    trigger.mIsDone = true;
                    trigger.mTrunkBase.Start();
                }
            }
        }
        else
        {
            // Reversed progress slides the end edge back onto the start edge.
            SetGrowValue(1.0f - value);
        }

        // Both directions end in state 3 once progress reaches 1.
        if (value >= 1.0f)
        {
            mState = 3;
        }
    }
}
