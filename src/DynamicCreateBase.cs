/*
 * Component that turns its inspector settings into a DynamicTreeRoot and ticks it every frame.
 * CreateByExiten must run first. It binds a fresh Mesh to this object's MeshFilter, copies every
 * setting into a new DynamicTreeRoot, and calls Init and then Create. StartGrow then calls Start
 * on that root, and Update forwards to it once it exists.
 */
using UnityEngine;

//动态生长的树(挂在DynamicTree节点上，网格由DynamicTreeRoot生成)
public class DynamicCreateBase : MonoBehaviour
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
    public DynamicTreeData_Thorn mThornData = new DynamicTreeData_Thorn();
    public PolygonCollider2D mPolygonCollider2D;

    protected DynamicTreeRoot mTreeRoot;

    //按延展高度创建
    public void CreateByExiten(float _exiten)
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        // Reuses an existing MeshFilter and adds one only if none is present.
        if (filter == null)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        // A new Mesh and tree root are made on each call, so calling again replaces the previous
        // tree.
        Mesh mesh = new Mesh();
        filter.mesh = mesh;

        mTreeRoot = new DynamicTreeRoot();
        mTreeRoot.mGrowTime = mGrowTime;
        mTreeRoot.mRootWidth = mRootWidth;
        mTreeRoot.mWidthDecay = mWidthDecay;
        mTreeRoot.mBranchLowBegin = mBranchLowBegin;
        mTreeRoot.mBranchHightEnd = mBranchHightEnd;
        // A non-positive _exiten falls back to mGrowHeight. For example, 0 gives 200 with the
        // defaults, while 350 gives 350.
        mTreeRoot.mGrowHeight = (_exiten > 0.0f) ? _exiten : mGrowHeight;
        mTreeRoot.mSwingRange = mSwingRange;
        mTreeRoot.mUVHeight = mUVHeight;
        mTreeRoot.mUVWidth = mUVWidth;
        mTreeRoot.mPieceCount = mPieceCount;
        mTreeRoot.mGrownThunkNumber = mGrownThunkNumber;
        mTreeRoot.mGrownInheritLayer = mGrownInheritLayer;
        mTreeRoot.mThornData = mThornData;
        mTreeRoot.mRoot = gameObject;
        mTreeRoot.mMesh = mesh;
        mTreeRoot.Init();
        mTreeRoot.Create();
    }

    public void StartGrow()
    {
        // Requires CreateByExiten to have run first; until then mTreeRoot is null.
        mTreeRoot.Start();
    }

    void Update()
    {
        if (mTreeRoot != null)
        {
            mTreeRoot.Update();
        }
    }
}
