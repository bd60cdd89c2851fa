/*
 * Thorn trunk drawn as one triangle. CreateMesh appends three vertices, three UVs and one triangle
 * to the shared creator. SetGrowValue keeps the base edge across mGrowPos and moves the tip from
 * mGrowPos toward mTargetPos. Init leaves the thorn waiting in state 0; after Start, Update
 * advances growth over mGrowTime and reports when it is done.
 */
using UnityEngine;

//刺：三角形，底边在生长点，尖端长到mTargetPos
public class DynamicTreeTrunkThorn : DynamicTreeTrunkBase
{
    public Vector3 mTargetPos;

    protected int mVecticeTopIndex;
    protected float mRunTime;

    public override void Init()
    {
        mState = 0;
    }

    public override void CreateMesh(DynameicDataCreater _creater)
    {
        int begin = _creater.mVertices.Count;
        mVecticeOneIndex = begin + 0;
        mVecticeTwoIndex = begin + 1;
        mVecticeTopIndex = begin + 2;

        for (int i = 0; i < 3; i++)
        {
            _creater.mVertices.Add(Vector3.zero);
            _creater.mColors.Add(Color.white);
        }
        _creater.mUVs.Add(new Vector2(0.0f, 0.0f));
        _creater.mUVs.Add(new Vector2(1.0f, 0.0f));
        // Tip V is grow height over UV height, so a height of 200 at 50 gives 4.
        _creater.mUVs.Add(new Vector2(0.5f, mGrowHeight / mUVHeight));

        _creater.mTriangles.Add(mVecticeOneIndex);
        _creater.mTriangles.Add(mVecticeTopIndex);
        _creater.mTriangles.Add(mVecticeTwoIndex);
    }

    protected void SetGrowValue(float _value)
    {
        // The base edge is mRootWidth wide, centered on mGrowPos and perpendicular to mGrowDirect;
        // it stays fixed while the tip moves.
        Vector3 side = Vector3.Cross(mGrowDirect, Vector3.forward).normalized;
        Vector3 v1 = mGrowPos - side * mRootWidth * 0.5f;
        Vector3 v2 = mGrowPos + side * mRootWidth * 0.5f;
        Vector3 top = Vector3.Lerp(mGrowPos, mTargetPos, _value);

        // Uses the same trunk-id depth layering as the pieces.
        float z = mTrunkID * 0.1f;
        v1.z = z;
        v2.z = z;
        top.z = z;

        mRenderData.mVertices[mVecticeOneIndex] = v1;
        mRenderData.mVertices[mVecticeTwoIndex] = v2;
        mRenderData.mVertices[mVecticeTopIndex] = top;
    }

    public override void Start()
    {
        mState = 1;
        mRunTime = 0;
        SetGrowValue(0);
    }

    public override bool Update()
    {
        // Returns false while the thorn is waiting, before Start.
        if (mState <= 0)
        {
            return false;
        }
        if (mState == 1)
        {
            mRunTime += TimeMgr.deltaTime;
            float value = (mGrowTime > 0.0f) ? Mathf.Clamp01(mRunTime / mGrowTime) : 1.0f;
            SetGrowValue(value);
            if (value >= 1.0f)
            {
                mState = 3;
            }
        }
        // Returns true once growth has finished and the state is 3.
        return mState > 2;
    }
}
