/*
 * Builds one main trunk from the public settings, lets it fill a shared buffer of vertices, UVs,
 * triangles and colors, and copies that buffer into a Unity Mesh. Call Init once mMesh is
 * assigned, then Create, then Start. After that, each Update advances growth and re-uploads the
 * buffer until the trunk reports it is finished.
 */
using UnityEngine;
using System.Linq;
using DevTools;

public class DynamicTreeRoot
{
    public float mGrowTime = 5.0f;
    public float mRootWidth = 100.0f;
    public float mWidthDecay = 0.2f;
    public float mBranchLowBegin;
    public float mBranchHightEnd;
    public float mGrowHeight = 200.0f;
    public float mSwingRange = 250.0f;
    public float mUVHeight = 50;
    public float mUVWidth = 50;
    public int mPieceCount = 5;
    public int mGrownThunkNumber = 5;
    public int mGrownInheritLayer = 4;
    public DynamicTreeData_Thorn mThornData;
    protected float mPieceHeight;
    public GameObject mRoot;
    public Mesh mMesh;
    public DynamicTreeTrunk mMainTrunk;
    public bool mIsGrownOver = false;
    public DynameicDataCreater mDataChace;
    
    public void Init()
    {
        mMesh.Clear();
        mMesh.MarkDynamic();
        
        mPieceHeight = mGrowHeight / mPieceCount;
    }

    public void Start()
    {
        mMainTrunk.Start();
        mIsGrownOver = false;
    }

    public void Create() 
    {
        // A fresh buffer means the main trunk's two base vertices start at index 0, and every
        // child trunk appends after them.
        mDataChace = new DynameicDataCreater();

        mMainTrunk = new DynamicTreeTrunk();
        mMainTrunk.mType = eTreeTrunkType.MainTrunk;
        mMainTrunk.mUVHeight = mUVHeight;
        mMainTrunk.mUVWidth = mUVWidth;
        mMainTrunk.mRootWidth = mRootWidth;
        mMainTrunk.mGrowHeight = mGrowHeight;
        mMainTrunk.mPieceCount = mPieceCount;
        mMainTrunk.mRenderData = mDataChace;
        mMainTrunk.mGrowTime = mGrowTime;
        mMainTrunk.mParent = null;
        mMainTrunk.mTrunkID = 0;
        mMainTrunk.mGrowDirect = Vector3.up;
        mMainTrunk.mGrowPos = Vector3.zero;
        mMainTrunk.mSwingRange = mSwingRange;
        
        mMainTrunk.mGrownThunkNumber = mGrownThunkNumber;
        mMainTrunk.mGrownInheritLayer = mGrownInheritLayer;
        mMainTrunk.mWidthDecay = mWidthDecay;
        mMainTrunk.mBranchLowBegin = mBranchLowBegin;
        mMainTrunk.mBranchHightEnd = mBranchHightEnd;
        
        mMainTrunk.mThornData = mThornData;
        // Init must come before CreateMesh, because it builds the piece and child-trunk lists that
        // CreateMesh walks.
        mMainTrunk.Init();

        mMainTrunk.CreateMesh(mDataChace);

        UpdateMesh();
    }

    void UpdateMesh() 
    {
        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count.
        mMesh.vertices = mDataChace.mVertices.ToArray();
        mMesh.uv = mDataChace.mUVs.ToArray();
        mMesh.triangles = mDataChace.mTriangles.ToArray();
        mMesh.SetColors(mDataChace.mColors);
    }

    public void Update()
    {
        if (mIsGrownOver == false)
        {
            // Once this returns true, uploads stop until Start clears the flag.
            mIsGrownOver = mMainTrunk.Update();
            UpdateMesh();
            mMesh.RecalculateBounds();
        }
    }
    
    public void Destory()
    {

    }
}
