/*
 * Holds the fields every trunk shares, plus virtual lifecycle methods that do nothing by default.
 * Update returns true unless overridden, so such a child never holds back its parent.
 * DynamicTreeTrunk uses mState 0 for idle, 1 for growing and 2 for reversing.
 */
using UnityEngine;

public class DynamicTreeTrunkBase
{
    public DynamicTreeTrunkBase mParent;
    public eTreeTrunkType mType;

    public int mParentLocation;

    public int mTrunkID;

    public float mGrowTime;
    public float mRootWidth;
    public float mGrowHeight;

    public float mUVHeight = 50;
    public float mUVWidth = 50;

    public float mWidthDecay = 0.2f;

    public int mVecticeOneIndex;
    public int mVecticeTwoIndex;

    public Vector3 mGrowDirect;
    public Vector3 mGrowPos;
    public DynameicDataCreater mRenderData;

    public int mState;

    public virtual void ReverseStart() 
    {
    }
    public virtual void Start()
    {
    }

    public virtual void Init() 
    {
    }


    public virtual void CreateMesh(DynameicDataCreater _creater) 
    {
    }

    public virtual bool Update() 
    {
        return true;
    }
}
