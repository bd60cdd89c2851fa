/*
 * Plans and animates one trunk of a procedural tree. Init splits the grow height into pieces with
 * random sideways targets and puts a switch piece before each so the outline can bend. It also
 * creates child trunks (branches, and thorns when enabled) tied to pieces through
 * DynamicPieceTrigger objects, and branches recurse through their own Init. CreateMesh appends
 * this trunk's base vertices, then its pieces, then its children to the shared buffer. After
 * Start, Update grows one piece at a time and updates every child.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThunkMeshData
{
    public int mVecticeNumber;
    public int mVecticeBegin;
    public int mTrianglesNumber;
    public int mTrianglesBegin;

}

public class DynamicTreeTrunk : DynamicTreeTrunkBase {

    /// <summary>
    /// Full width of the random sideways offset; CreateRandomDir allows half of it to each side.
    /// </summary>
    public float mSwingRange;
    public int mPieceCount;

    protected float mPieceHeight;

    public DynamicTreeData_Thorn mThornData;
    
    public int mGrownThunkNumber;
    /// <summary>
    /// Each branch gets one less, and Init only branches above zero, so 4 allows at most four
    /// nested levels below the main trunk.
    /// </summary>
    public int mGrownInheritLayer;

    public float mBranchLowBegin;
    public float mBranchHightEnd;

    public List<DynamicTreePiece> mPieceList;
    protected List<DynamicTreePieceSwitch> mSwitchList;

    /// <summary>
    /// Growth order is switch i, then piece i; time lookups and Update both walk this list.
    /// </summary>
    protected List<DynamicTreePieceBase> mRunPieceList;
    protected List<DynamicTreeTrunkBase> mThunkList;

    protected DynamicTreePieceBase mRunTreePiece;
    protected ThunkMeshData mThunkMeshData;

    /// <summary>
    /// Either +1 or -1, flipped after each thorn or branch direction so that successive ones
    /// alternate sides.
    /// </summary>
    protected int mTunkLR = 1;
    protected int mThornLR = 1;

    public override void Init()
    {
        mPieceHeight = mGrowHeight / mPieceCount;

        mPieceList = new List<DynamicTreePiece>();
        mSwitchList = new List<DynamicTreePieceSwitch>();

        mRunPieceList = new List<DynamicTreePieceBase>();
        mThunkList = new List<DynamicTreeTrunkBase>();
        
        // Order matters: switches read the pieces' points, then shorten each piece and take part
        // of its time.
        CreateLogicData();
        CreateLogicDataPieceSwitch();

        for (int i = 0; i < mPieceList.Count; i++) 
        {
            mRunPieceList.Add(mSwitchList[i]);
            mRunPieceList.Add(mPieceList[i]);
        }

        // Bounds the recursion through each branch's own Init.
        if (mGrownInheritLayer > 0) 
        {
            CreateBranch_Single_Turn();
        }

        // Thorns need mRunPieceList filled first, since their placement looks up pieces by
        // cumulative time.
        CreateBranch_Thorn();

        mState = 0;
    }
    /// <summary>
    /// The base vertices start as zero placeholders that StartSetBasePoint fills at Start. Pieces
    /// and then child trunks append after them, so a parent's data precedes its children's in the
    /// buffer.
    /// </summary>
    public override void CreateMesh(DynameicDataCreater _creater)
    {
        mThunkMeshData = new ThunkMeshData();

        int begin = _creater.mVertices.Count;
        mVecticeOneIndex = begin + 0;
        mVecticeTwoIndex = begin + 1;

        _creater.mVertices.Add( Vector3.zero );
        _creater.mVertices.Add( Vector3.zero );

        _creater.mUVs.Add( new Vector2( 0.0f, 0.0f ) );
        _creater.mUVs.Add( new Vector2( 1.0f, 0.0f ) );

        mThunkMeshData.mVecticeBegin = begin;
        mThunkMeshData.mTrianglesBegin = _creater.mTriangles.Count;

        _creater.mColors.Add( Color.white );
        _creater.mColors.Add( Color.white );

        for (int i = 0; i < mRunPieceList.Count; i++)
        {
            mRunPieceList[i].CreateMesh(_creater, mThunkMeshData);
        }

        for (int i = 0; i < mThunkList.Count; i++)
        {
            mThunkList[i].CreateMesh(_creater);
        }
    }
    /// <summary>
    /// Chains the pieces, each starting at the previous target with an equal share of time and
    /// height. Widths taper linearly: root 100, decay 0.2 and 5 pieces give end widths 84, 68, 52,
    /// 36 and 20, and each piece begins at the prior end.
    /// </summary>
    protected void CreateLogicData() 
    {
        float subGT = mGrowTime / (float)mPieceCount;

        float prw = mRootWidth;
        float now_width = mRootWidth * mWidthDecay;

        float subHight = mGrowHeight / (float)mPieceCount;

        Vector3 startPoint = mGrowPos;

        for (int i = 0; i < mPieceCount; i++)
        {
            now_width = Mathf.Lerp(mRootWidth, mRootWidth * mWidthDecay, (float)(i + 1) / (float)mPieceCount);

            if (now_width <= 0.0f)
            {
                now_width = 0.00f;
            }

            var data = new DynamicTreePiece();
            data.mTypePiece = eTreePieceType.Four_Point;
            data.mID = i;
            data.mTrunkParent = this;

            //数据
            data.mGrowTime = subGT;
            data.mRootBeginWidth = prw;
            data.mRootEndWidth = now_width;
            data.mLogicHeight = subHight;
            data.mUVHeight = mUVHeight;
            data.mUVWidth = mUVWidth;

            //设置开始点
            data.mRootStartPoint = startPoint;

            data.mRenderData = mRenderData;

            data.mThunkGrowDirect = mGrowDirect;
            //基础方向
            CreateRandomDir(data);

            data.Init();

            startPoint = data.mTargetPoint;

            prw = now_width;

            mPieceList.Add(data);
        }
    }
    /// <summary>
    /// Makes one switch per piece; the first bends from the trunk's own direction. The switch's
    /// height is taken out of the piece: piece height 40 and switch height 4 give prop 0.1, so a
    /// time of 1 splits into 0.1 and 0.9, and the piece height drops to 36.
    /// </summary>
    protected void CreateLogicDataPieceSwitch()
    {
        DynamicTreePiece lastPiece = null;
        DynamicTreePiece nowPiece = null;

        for (int i = 0; i < mPieceList.Count; i++) 
        {
            lastPiece = null;
            nowPiece = mPieceList[i];

            if (i != 0) 
            {
                lastPiece = mPieceList[i - 1];
            }

            DynamicTreePieceSwitch ss = new DynamicTreePieceSwitch();
            ss.mTypePiece = eTreePieceType.Switch;
            ss.mID = i;
            ss.mTrunkParent = this;
            ss.mUVHeight = mUVHeight;
            ss.mUVWidth = mUVWidth;
            ss.mRenderData = mRenderData;
            ss.mThunkGrowDirect = mGrowDirect;
            ss.mSwitchWidth = nowPiece.mRootBeginWidth;
            
            CreateSwitchData(lastPiece,nowPiece,ss);

            float prop = ss.mLogicHeight / nowPiece.mLogicHeight;

            ss.mGrowTime = nowPiece.mGrowTime * prop;
            nowPiece.mGrowTime = nowPiece.mGrowTime * (1.0f - prop);

            nowPiece.mLogicHeight = nowPiece.mLogicHeight * (1.0f - prop);

            mSwitchList.Add( ss );
        }
    }
    /// <summary>
    /// p1 and p3 are the edge points across the old direction, and p2 and p4 across the new one,
    /// all rotated so the trunk grows along +Y. If p2 sits lower than p1, the joint pivots on p1
    /// (anchor 1); if p4 sits lower than p3, it pivots on p3 (anchor 2). The switch then targets
    /// the new centre reached from that pivot, its height is the rise from the pivot, and the piece
    /// starts there.
    /// </summary>
    public void CreateSwitchData(DynamicTreePiece _lastPiece, DynamicTreePiece _nowPiece, DynamicTreePieceSwitch _switch) 
    {
        //lastPiece的方向
        //nowPiece的方向

        var lastDir = mGrowDirect;

        if (_lastPiece != null) 
        {
            lastDir = (_lastPiece.mTargetPoint - _lastPiece.mRootStartPoint).normalized;
        }

        var nowDir = (_nowPiece.mTargetPoint - _nowPiece.mRootStartPoint).normalized;
        var startPoint = _nowPiece.mRootStartPoint;

        _switch.mPreDirect = lastDir;
        _switch.mTargetDirect = nowDir;

        var nls = Vector3.Cross(lastDir, Vector3.forward).normalized;
        var nts = Vector3.Cross(nowDir, Vector3.forward).normalized;

        var sideW = _nowPiece.mRootBeginWidth * 0.5f;

        var p1 = startPoint - nls * sideW;
        var p2 = startPoint - nts * sideW;
        var p3 = startPoint + nls * sideW;
        var p4 = startPoint + nts * sideW;

        var toQua = Quaternion.FromToRotation(mGrowDirect, Vector3.up);
        var to1Qua = Quaternion.FromToRotation(Vector3.up, mGrowDirect);

        p1 = toQua * (p1 - mGrowPos);
        p2 = toQua * (p2 - mGrowPos);
        p3 = toQua * (p3 - mGrowPos);
        p4 = toQua * (p4 - mGrowPos);

        Vector3 startP = toQua * (_nowPiece.mRootStartPoint - mGrowPos);

        nts = toQua * nts;

        //类似漏斗
        if (p2.y < p1.y)
        {
            _switch.mAchorSide = 1;
            startP = p1 + nts * sideW;

            _switch.mLogicHeight = startP.y - p1.y;
            
            _switch.mTargetPoint = to1Qua* startP + mGrowPos;
            
        }
        else if (p4.y < p3.y)
        {
            _switch.mAchorSide = 2;

            startP = p3 - nts * sideW;

            _switch.mLogicHeight = startP.y - p3.y;

            _switch.mTargetPoint = to1Qua * startP + mGrowPos;
        }
        else 
        {
            // Neither edge drops, for example when the directions match: the switch gets zero
            // height, and hence zero time, and its target is the piece's own target.
            _switch.mLogicHeight = 0;

            _switch.mTargetPoint = _nowPiece.mTargetPoint;
        }

        _switch.mRootStartPoint = _nowPiece.mRootStartPoint;
        _nowPiece.mRootStartPoint = _switch.mTargetPoint;
    }
    /// <summary>
    /// innerValue = 1 - _interp, so a branch placed at 0.3 gets 0.7 of the parent's root width,
    /// swing range and grow time, and 0.75 × 0.7 = 0.525 of its height.
    /// </summary>
    protected void CreateBranch_SetBaseData(DynamicTreeTrunk _MainTrunk, float _interp) 
    {
        var innerValue = 1.0f - _interp;

        var bgt = mGrowTime * innerValue;

        _MainTrunk.mType = eTreeTrunkType.Normal;
        _MainTrunk.mUVHeight = mUVHeight;
        _MainTrunk.mUVWidth = mUVWidth;
        _MainTrunk.mRenderData = mRenderData;

        _MainTrunk.mParent = this;
        _MainTrunk.mTrunkID = mTrunkID + 1;
        _MainTrunk.mSwingRange = mSwingRange * 0.8f;
        _MainTrunk.mRootWidth = mRootWidth * innerValue;
        _MainTrunk.mGrownInheritLayer = mGrownInheritLayer - 1;

        _MainTrunk.mGrownThunkNumber = (int)(mPieceList.Count * 0.75f);
        _MainTrunk.mBranchLowBegin = mBranchLowBegin;
        _MainTrunk.mBranchHightEnd = mBranchHightEnd;
        _MainTrunk.mSwingRange = mSwingRange * innerValue;

        _MainTrunk.mGrowHeight = mGrowHeight * 0.75f * innerValue;
        _MainTrunk.mThornData = mThornData;

        var pc = (int)(mPieceCount * 0.75f);
        
        // 75% of one piece truncates to 0, so the count is held at 1; 5 pieces give 3.
        if (pc <= 0)
        {
            pc = 1;
        }

        _MainTrunk.mPieceCount = pc;

        _MainTrunk.mGrowTime = bgt;
    }

    /// <summary>
    /// Thorns are spread evenly between the min and max phases: height 200 and step 40 give 5
    /// thorns, and phases 0.2 to 0.7 give 0.2, 0.3 … 0.6. A step larger than the height gives no
    /// thorns.
    /// </summary>
    protected void CreateBranch_Thorn() 
    {
        if (mThornData.mIsOpen == false)
        {
            return;
        }

        float mtp = mThornData.mThorn_MinPhase;
        float xtp = mThornData.mThorn_MaxPhase - mtp;

        float step = mThornData.mThorn_GrownStep;


        int num = (int)(mGrowHeight / step);
        float nip = xtp / num;

        float th = mThornData.mThorn_Height;
        float tw = Mathf.Min(mThornData.mThorn_Width, mRootWidth);

        for (int i = 0; i < num; i++)
        {
            float ps = mtp + nip * i;
            var thunk = new DynamicTreeTrunkThorn();

            // Size factor runs from 1.0 down toward 0.3; the last of 5 thorns gets 0.3 + 0.7 -
            // 0.56 = 0.44.
            float mulH = 0.3f + (0.7f - 0.7f * ((float)i / (float)num));

            // Time left after the phase, capped at 0.5: time 5 at phase 0.2 gives 4, then 0.5.
            var bgt = mGrowTime * (1.0f - ps);

            bgt = (bgt > 0.5f) ? 0.5f : bgt;

            thunk.mType = eTreeTrunkType.Thorn ;
            thunk.mUVHeight = mUVHeight;
            thunk.mUVWidth = mUVWidth;
            thunk.mRenderData = mRenderData;
            thunk.mParent = this;
            thunk.mTrunkID = mTrunkID + 1;

            thunk.mRootWidth = tw * mulH;
            thunk.mGrowHeight = th * mulH;
            thunk.mGrowTime = bgt;

            CreateThornDirect(thunk, ps);
            thunk.mTargetPos = thunk.mGrowPos + thunk.mGrowDirect * thunk.mGrowHeight;
            thunk.Init();

            mThunkList.Add(thunk);
        }
    }
    /// <summary>
    /// The side normal, rotated into a frame where the piece points up, lies along ±X. mTunkLR
    /// picks the sign, and rotating back gives a direction perpendicular to the piece. The piece
    /// receives a trigger holding the trunk and the fraction within the piece. If no piece is
    /// found, the error is logged and the trunk keeps its default position and direction, with no
    /// trigger.
    /// </summary>
    protected void CreateThornDirect(DynamicTreeTrunkBase _trunk, float _value) 
    {
        //找名到那个片面
        float passtp = 0;
        DynamicTreePieceBase piece = GetPieceByGrownValue(_value,out passtp);
        
        if (piece == null) 
        {
            Debug.LogError("DynamicTreePiece为NULL！");
            return;
        }


        //计算方向
        //计算两点
        var p1 = piece.mRootStartPoint;
        var p2 = piece.mTargetPoint;

        //算距离
        float dis = Vector3.Distance(p1, p2);
        
        //这條线生長的方向
        var dir = (p2 - p1).normalized;

        //相对于上诉他本身的坐标
        var gpos = p1 + dir * dis * passtp;

        //计算那个点在哪个位置径向上
        //计算侧面方向
        var nLDir = Vector3.Cross(dir, Vector3.forward).normalized;

        //相对于原点的旋转
        var Q1 = Quaternion.FromToRotation(dir, Vector3.up);

        //相对于垂直的位置
        var p1Pos = Q1 * nLDir;
        p1Pos.x = mTunkLR * p1Pos.x;

        mTunkLR = -mTunkLR;

        //在垂直方向上相对于dir的位置
        var Q2 = Quaternion.FromToRotation(Vector3.up, dir);
        var finallNDir = Q2 * p1Pos;


        _trunk.mGrowDirect = finallNDir;
        _trunk.mGrowPos = gpos;

        var d = new DynamicPieceTrigger();

        d.mIsDone = false;
        d.mGrowthTime = passtp;
        d.mTrunkBase = _trunk;

        piece.AddTrigger(d);
    }
    /// <summary>
    /// Adds one branch at each joint, that is, at the start of every piece but the first, with a
    /// trigger at time 0. The size value rises with the index: 5 switches, low 0.1 and high 0.6
    /// give 0.3 for i = 1 and 0.6 for i = 4.
    /// </summary>
    protected void CreateBranch_Single_Turn() 
    {
        float dis = mBranchHightEnd - mBranchLowBegin;

        for (int i = 1; i < mPieceList.Count; i++)
        {
            var prop = mBranchLowBegin + ((float)(i + 1) / (float)mSwitchList.Count * dis);

            var LPos = mPieceList[i - 1].mRootStartPoint;
            var NPos = mPieceList[i].mRootStartPoint;
            var TargetPos = mPieceList[i].mTargetPoint;
            
            var thunk = new DynamicTreeTrunk();

            CreateBranch_SetBaseData(thunk, prop);
            
            CreateBranchDirect_Turn(thunk, LPos, NPos, TargetPos);

            var d = new DynamicPieceTrigger();

            d.mIsDone = false;
            d.mGrowthTime = 0.0f;
            d.mTrunkBase = thunk;


            mPieceList[i].AddTrigger(d);

            thunk.Init();

            mThunkList.Add(thunk);
        }
    }
    /// <summary>
    /// Places branches at evenly spaced fractions from low + dis/n up to the high end; the same
    /// value both positions and sizes each branch.
    /// </summary>
    protected void CreateBranch_Single_Normal() 
    {
        if (Random.Range(0, 100) > 50)
        {
            mTunkLR = -1;
        }

        float dis = mBranchHightEnd - mBranchLowBegin;

        for (int i = 0; i < mGrownThunkNumber; i++) 
        {
            var prop = mBranchLowBegin + ((float)(i + 1) / (float)mGrownThunkNumber * dis);

            var thunk = new DynamicTreeTrunk();

            CreateBranch_SetBaseData(thunk, prop);

            CreateBranchDirect(thunk,prop);
            
            thunk.Init();

            mThunkList.Add(thunk);
        }
    }

    /// <summary>
    /// ldir runs along the previous piece into the joint, and ndir runs from the next target back
    /// to it, so their sum points to the outside of the bend. That direction is then pulled 10–50%
    /// toward the next piece. Side 2 means positive x once the next piece points up.
    /// </summary>
    protected void CreateBranchDirect_Turn(DynamicTreeTrunk _trunk, Vector3 _lastPos, Vector3 _GrowPos, Vector3 _targetPos) 
    {
        var ldir = (_GrowPos - _lastPos).normalized;
        var ndir = (_GrowPos - _targetPos).normalized;

        //生长方向是这两个的相性叠加

        var finalDir = (ldir + ndir).normalized;
        var finalRDir = (_targetPos - _GrowPos).normalized;

        finalDir = Vector3.Lerp(finalDir, finalRDir, Random.Range(0.1f, 0.5f));

        //算方向
        var dir = (_targetPos - _GrowPos).normalized;

        var toQua = Quaternion.FromToRotation(dir, Vector3.up);

        if ((toQua*finalDir).x > 0)
        {
            _trunk.mParentLocation = 2;
        }
        else 
        {
            _trunk.mParentLocation = 1;
        }

        _trunk.mGrowDirect = finalDir;
        _trunk.mGrowPos = _GrowPos;
    }
    /// <summary>
    /// Works like CreateThornDirect, but the side direction is tilted 20–40% toward the piece's
    /// axis, and the side is stored in mParentLocation (2 for +1, 1 for -1) before mTunkLR flips.
    /// </summary>
    protected void CreateBranchDirect(DynamicTreeTrunkBase _trunk, float _value) 
    {
        //找名到那个片面
        float passtp = 0;
        DynamicTreePieceBase piece = GetPieceByGrownValue(_value, out passtp);

        if (piece == null)
        {
            Debug.LogError("DynamicTreePiece为NULL！");
            return;
        }


        //计算方向
        //计算两点
        var p1 = piece.mRootStartPoint;
        var p2 = piece.mTargetPoint;

        //算距离
        float dis = Vector3.Distance(p1, p2);

        //这條线生長的方向
        var dir = (p2 - p1).normalized;

        //相对于上诉他本身的坐标
        var gpos = p1 + dir * dis * passtp;

        //计算那个点在哪个位置径向上
        //计算侧面方向
        var nLDir = Vector3.Cross(dir, Vector3.forward).normalized;

        //相对于原点的旋转
        var Q1 = Quaternion.FromToRotation(dir, Vector3.up);

        //相对于垂直的位置
        var p1Pos = Q1 * nLDir;
        p1Pos = Vector3.Lerp(p1Pos, Vector3.up, Random.Range(0.2f, 0.4f));
        p1Pos.x = mTunkLR * p1Pos.x;

        if (mTunkLR > 0)
        {
            _trunk.mParentLocation = 2;
        }
        else 
        {
            _trunk.mParentLocation = 1;
        }

        mTunkLR = -mTunkLR;

        //在垂直方向上相对于dir的位置
        var Q2 = Quaternion.FromToRotation(Vector3.up, dir);
        var finallNDir = Q2 * p1Pos;


        _trunk.mGrowDirect = finallNDir;
        _trunk.mGrowPos = gpos;

        var d = new DynamicPieceTrigger();

        d.mIsDone = false;
        d.mGrowthTime = passtp;
        d.mTrunkBase = _trunk;

        piece.AddTrigger(d);
    }
    
    /// <summary>
    /// Sums run-piece times until they pass _gvalue × mGrowTime, then returns that piece and the
    /// fraction inside it. With grow time 5, value 0.5 and times 0.1, 0.9 repeating, the target 2.5
    /// is passed at 3.0 by index 5, giving 0.4 / 0.9 ≈ 0.44. A zero-time switch is never returned,
    /// so there is no division by zero. Returns null at or past the total time.
    /// </summary>
    protected DynamicTreePieceBase GetPieceByGrownValue(float _gvalue,out float _outValue) 
    {
        float innergt = mGrowTime*_gvalue;
        float lt = 0;
        float ct = 0;

        _outValue = 0;

        for (int i=0;i< mRunPieceList.Count;i++) 
        {
            ct = lt;
            lt += mRunPieceList[i].mGrowTime;

            if (lt > innergt) 
            {
                float cv = innergt - ct;
                //边界
                _outValue = cv / mRunPieceList[i].mGrowTime;

                return mRunPieceList[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// In a frame where the trunk grows along +Y, the target rises by the piece height. Its x is
    /// random within half the swing on either side, shifted by half the start's x toward the axis:
    /// swing 250 and start x 20 give [-135, 115].
    /// </summary>
    protected void CreateRandomDir(DynamicTreePiece _piece) 
    {
        //随机方向
        //找到起始的两个点

        var h1 = _piece.mRootStartPoint- mGrowPos;
        var toQua = Quaternion.FromToRotation(mGrowDirect, Vector3.up);

        var h2 = toQua * h1;

        float halfWH = h2.x * 0.5f;
        float realSwingR = mSwingRange * 0.5f;

        float finalrw = Random.Range(-realSwingR - halfWH, realSwingR - halfWH);

        var tp1 = new Vector3(finalrw, h2.y + _piece.mLogicHeight, 0);
        
        var toVertiQua = Quaternion.FromToRotation(Vector3.up, mGrowDirect);

        _piece.mTargetPoint = toVertiQua * tp1 + mGrowPos;
    }
    
    /// <summary>
    /// Sets the two base vertices across the root width, perpendicular to the grow direction, at
    /// depth mTrunkID × 0.1 (ID 2 sits at z 0.2), then hands mGrowPos to each run piece.
    /// </summary>
    protected void StartSetBasePoint() 
    {
        var datas = mRenderData.mVertices;

        var v1 = datas[mVecticeOneIndex];
        var v2 = datas[mVecticeTwoIndex];

        var dirDIR = Vector3.Cross(mGrowDirect, Vector3.forward).normalized;
        dirDIR.z = 0;

        v1 = mGrowPos - (dirDIR * mRootWidth * 0.5f);
        v2 = mGrowPos + (dirDIR * mRootWidth * 0.5f);

        v1.z = mTrunkID * 0.1f;
        v2.z = mTrunkID * 0.1f;

        // Vector3 is a value type, so the changed copies must be written back into the list.
        datas[mVecticeOneIndex] = v1;
        datas[mVecticeTwoIndex] = v2;


        for (int i = 0; i < mRunPieceList.Count; i++)
        {
            mRunPieceList[i].SetVeciceToPoint(mGrowPos);
        }

    }

    public override void ReverseStart()
    {
        mState = 2;
        mRunTreePiece = mRunPieceList[ mRunPieceList.Count - 1 ];
        mRunTreePiece.ReverseStart();
    }

    public override void Start()
    {
        mState = 1;
        mRunTreePiece = mRunPieceList[0];
        mRunTreePiece.Start();
        StartSetBasePoint();
    }
    /// <summary>
    /// When the running piece is gone or past state 2, the next piece still at state 0 is started,
    /// searching from the front when growing and from the back when reversing. Returning true needs
    /// no piece running and every child returning true. A child DynamicTreeTrunk returns false
    /// until its own Start runs, so unstarted children keep the parent unfinished.
    /// </summary>
    public override bool Update()
    {
        if (mState <= 0) 
        {
            return false;
        }

        if (mRunTreePiece != null) 
        {
            mRunTreePiece.Update();
        }

        if (mRunTreePiece == null || mRunTreePiece.mState>2) 
        {
            DynamicTreePieceBase reunPiece = null;

            if (mState == 1)
            {
                for (int i = 0; i < mRunPieceList.Count; i++)
                {
                    if (mRunPieceList[i].mState == 0)
                    {
                        reunPiece = mRunPieceList[i];
                        break;
                    }
                }
            }
            else if (mState == 2)
            {
                for (int i = mRunPieceList.Count-1; i > 0; i--)
                {
                    if (mRunPieceList[i].mState == 0)
                    {
                        reunPiece = mRunPieceList[i];
                        break;
                    }
                }
            }

            mRunTreePiece = reunPiece;

            if (reunPiece != null)
            {
                mRunTreePiece.Start();
            }
        }

        var flag = (mRunTreePiece == null) ? true : false;

        for (int i = 0; i < mThunkList.Count; i++)
        {
            var bool3 = mThunkList[i].Update();

            if (bool3 == false) 
            {
               flag = false;
            }
        }

        return flag;
    }
}
