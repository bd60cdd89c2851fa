/*
 * Moves a unit through a list of point objects one segment at a time, using the base class's
 * MovePosInTimeInput with the configured ease. Each Event_Entity_MotionMoveEnd advances it to the
 * next point. Init moves the points under the unit's parent; Unity keeps their world positions, so
 * they no longer ride along with the unit root. Create handles three cases: no points does
 * nothing, one point makes a single move, and several points start the chain, optionally from a
 * random spot on a segment. Traps also get drawn path lines.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 依照点 的移动
/// </summary>
public class EH_2DMoveByPoints : EH_2DMoveBase
{
	private SpriteUnit mSpriteUnit;
	private List<GameObject> mPointList;
	private int mRunIndex;
	public bool mIsLoop;

	public EaseType mEaseType;

	public bool mIsRandomOrigin;

	public void Init(SpriteUnit _unit,GameObject[] _list)
	{
		mSpriteUnit = _unit;
		mPointList = new List<GameObject>(_list);
		for(int i=0;i<mPointList.Count;i++)
		{
			// Reparenting keeps each point's world position, so the targets stay fixed while the
			// unit moves.
			mPointList[i].transform.parent = _unit.mRoot.transform.parent;
		}
	}


	private void Create()
	{
		if(mPointList.Count <=0 )
		{
			return;
		}

		if(mPointList.Count == 1)
		{
			GameObject first = mPointList[0];
			MovePosInTimeInput(first.transform.position, mEaseType);
			if(mIsFace)
			{
				StartToFacePoint(first.transform.position); 
			}

		}else{
			// Starts at -1 so that the first MoveNext lands on index 0, unless RandomOrigin sets
			// it first.
			mRunIndex = -1;
			if(mIsRandomOrigin)
			{
				RandomOrigin();
			}
			MoveNext();
			if(mSpriteUnit.mSpriteStamp.mBaseType == eEditorSpriteType.Trap)
			{
				CreatePathRender();
			}

		}
	}

	private void RandomOrigin() 
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to Count-2 and
		// always has a following point. With two points it is always 0.
		int tstIndex = UnityEngine.Random.Range(0, mPointList.Count - 1);
		GameObject firstObj = mPointList[tstIndex];
		if(tstIndex + 1 >= mPointList.Count)
		{
			Debug.LogError("序号算法错误");
			return;
		}

		GameObject secondObj = mPointList[tstIndex+1];
		Vector3 midPos = Vector3.Lerp(firstObj.transform.position, 
		                              secondObj.transform.position, 
		                              UnityEngine.Random.Range(0f, 1f));
		mSpriteUnit.mRoot.transform.position = midPos;
		// Setting the index to the segment's start means the next MoveNext heads for the segment's
		// end point.
		mRunIndex = tstIndex;

	
	}

	private void MoveNext()
	{
		mRunIndex ++;
		// Past the last point the index wraps to 0. Without loop, no move is issued, so no further
		// MoveEnd arrives and the unit stays at the last point. With three points, index 3 wraps
		// to 0.
		if(mRunIndex > mPointList.Count - 1)
		{
			mRunIndex = 0;
			if(!mIsLoop)
			{
				return ;
			}
		}

		GameObject point = mPointList[mRunIndex];
		MovePosInTimeInput(point.transform.position, mEaseType);
		if(mIsFace)
		{
			StartToFacePoint(point.transform.position); 
		}

	}

	[EventMethod(EventFilterType.unlimit)]
	protected void MoveEnd(Event_Entity_MotionMoveEnd _move)
	{
		// A single-point path does not chain, so its one move is final.
		if(mPointList.Count > 1)
		{
			MoveNext();
		}
	}

	/// <summary>
	/// 绘制移动路径 </summary>
	protected void CreatePathRender()
	{

		MHGlobalData mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		EffectFactory mEftFactory = mGlobalData.mEftFactory;
		Vector3 orPosition = mSpriteUnit.mRoot.transform.position;
		// The unit is set to z 400 and each path line to z 425, which puts the unit and its path
		// on separate depth layers.
		orPosition.z = 400f;
		mSpriteUnit.mRoot.transform.position = orPosition;

		for(int i=1;i<mPointList.Count;i++)
		{

			Vector3 p1 = mPointList[i-1].transform.position;
			Vector3 p2 = mPointList[i].transform.position;
			Vector3 direct = p2 - p1;
			direct.z = 0f;
			direct.Normalize();
			GameObject comp = mEftFactory.GetEffect(eEffectType.Unit_PathLine, Vector3.zero);
			comp.transform.parent = mSpriteUnit.mRoot.transform.parent;
			
			Vector3 pathPos = p1;
			pathPos.z = 425f;
			comp.transform.position = pathPos;
			// Rotates the line from its up axis to the segment direction. z is zeroed first so
			// depth does not affect the angle.
			float angle = GraphTools.CountAngleByZ(Vector3.up ,direct);
			Quaternion rot = comp.transform.localRotation;
			rot.eulerAngles = new Vector3(0f, 0f, angle);
			comp.transform.localRotation = rot;

			float dis = Vector3.Distance( p1,p2);
			// A 1000-unit segment has scale 1. A 2500-unit segment stretches to 2.5, and the
			// texture scale matches that value so the pattern repeats rather than stretches.
			float len = dis / 1000f;
			comp.transform.localScale  = new Vector3(1f, len, 1f);

			MeshRenderer mehcRender = ToolsEx.FindScriptInChildren<MeshRenderer>(comp);
			mehcRender.material.SetTextureScale("_MainTex", new Vector2(len, 1f));



		}
	}

	public override void CreateEnd()
	{
		Create();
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
		if(mSpriteUnit.mTriggerActive)
		{
			base.Update();
		}
	}

	public override void StopMisstion()
	{
		base.StopMisstion();

	}
}
