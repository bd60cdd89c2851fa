/*
 * Runs a level-transition cloud cover as a small state machine whose single ValueTween callback,
 * UpdateFormCloud, both moves the front cloud and advances the state. Start slides the front cloud
 * from x 3500 to 0 (state 1), then on across to -3500 while the level's background and the stay
 * cloud appear (state 2), resting at 3. End repeats the slide-in (4), then hides the background
 * and stay cloud and slides out (5), resting at 6. The owner must call Update every frame, because
 * that is what advances the tween, and polls state.
 */
using System;
using System.Collections.Generic;
using DevTools;
using UnityEngine;

public class CloudMoveHandler
{
    public const int s_Stay = 2;        //云已遮住屏幕
    public const int s_End = 3;         //过关画面停留
    public const int s_WaitOut = 5;     //云散开
    protected GameObject mRoot;
    public int state { get { return mState; } }

    protected int mState;

    protected GameObject mCloudMove;
    protected GameObject mCloudStay;
	protected List<GameObject> mBackList;

	/// <summary>
	/// Seconds per slide; Start's sequence is two slides, so it takes 2 × mRunTime.
	/// </summary>
	protected float mRunTime = 2f;
    protected ValueTween mFromCould;
    protected int mLevel;

    protected void UpdateBackCloud(float _value,bool isDone)
    {
        GraphTools.Set2DPosLocal(mCloudStay, _value, 0f);
    }
    protected void UpdateFormCloud(float _value , bool isDone)
    {
        GraphTools.Set2DPosLocal(mCloudMove, _value, 0f);
        // Only the completion call advances the state; intermediate calls just move the cloud.
        if (isDone)
        {
            if (mState == 1)
            {
                mState = 2;
                Vector3 tVec = mCloudMove.transform.localPosition;
                // Starts from the cloud's current x so the second slide continues without a jump.
                mFromCould.Start(tVec.x, -3500f, mRunTime, UpdateFormCloud, EaseType.linear);
                // mLevel is clamped to 1..3 in Start, so this index is 0..2.
                mBackList[mLevel - 1].SetActive(true);
                mCloudStay.gameObject.SetActive(true);
            }
            else if (mState == 2)
            {
                mState = 3;
            }
            else if(mState == 4)
            {
                mCloudStay.gameObject.SetActive(false);
                mBackList[mLevel - 1].SetActive(false);
                Vector3 tVec = mCloudMove.transform.localPosition;
                mFromCould.Start(tVec.x, -3500f, mRunTime, UpdateFormCloud, EaseType.linear);
                mState = 5;
            }
            else if(mState == 5)
            {
                mState = 6;
            }
        }
    }
    /// <summary>
    /// Expects children named as below, including all three background screens, and parks the front
    /// cloud off-screen at x 3500.
    /// </summary>
    public void Init(GameObject _root)
    {
        mRoot = _root;
        mCloudMove = mRoot.FindScriptInChild<Transform>("Eft_CloudMove").gameObject;
        mCloudStay = mRoot.FindScriptInChild<Transform>("Eft_CloudStay").gameObject;

        GraphTools.Set2DPosLocal(mRoot, 0, 0);
        GraphTools.Set2DPosLocal(mCloudMove, 3500f, 0);
        GraphTools.Set2DPosLocal(mCloudStay, 0, 0);

        GameObject t1 = mRoot.FindScriptInChild<Transform>("guoguan_L1").gameObject;
        GameObject t2 = mRoot.FindScriptInChild<Transform>("guoguan_L2").gameObject;
        GameObject t3 = mRoot.FindScriptInChild<Transform>("guoguan_L3").gameObject;
		mBackList = new List<GameObject>();
		mBackList.Add(t1);
		mBackList.Add(t2);
		mBackList.Add(t3);

        mFromCould = new ValueTween();

        mCloudStay.gameObject.SetActive(false);
        mState = 0;
      

    }
    /// <summary>
    /// Clamps the level into 1..mBackList.Count, e.g. 0 becomes 1 and 5 becomes 3, then hides every
    /// background before sliding in.
    /// </summary>
    public void Start(int _level)
    {
        if (_level < 1)
        {
            _level = 1;
        }
        else if(_level > mBackList.Count)
        {
            _level = mBackList.Count;
        }

        mLevel = _level;

		for(int i=0;i<mBackList.Count;++i)
		{
			mBackList[i].SetActive(false);
		}

		mFromCould.Start(3500f,0f,mRunTime,UpdateFormCloud,EaseType.linear);
        mState = 1;
    }
    /// <summary>
    /// Must follow Start, which sets mLevel. The cloud is snapped back to 3500 because Start leaves
    /// it at -3500; state 4 selects the reveal branch on completion.
    /// </summary>
    public void End()
    {
        mState = 4;
        GraphTools.Set2DPosLocal(mCloudMove, 3500f, 0);
        mFromCould.Start(3500f, 0f, mRunTime, UpdateFormCloud, EaseType.linear);
    }

    public void Update()
    {

        mFromCould.Update();


    }
    /// <summary>
    /// The root is destroyed and the list and tween are dropped, so this handler cannot be started
    /// again.
    /// </summary>
    public void Destory()
    {
        mRoot.SetActive(false);
        GameObject.Destroy(mRoot);
		mBackList.Clear();
		mBackList = null;
		mFromCould = null;

    }
}
