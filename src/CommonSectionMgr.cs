/*
 * Keeps a "followRoot" object tracking the camera's x and y inside a section tray, and on each
 * Update destroys and removes inactive sprite units that are dead or lie over 0.8 screen widths
 * behind the camera. SetSectionTray must run before Update or SetObjToFollow, since it creates
 * mFollowRoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonSectionMgr
	{
	public SectionTray mSectionTray;
	public GameObject mFollowRoot;

	public CommonSectionMgr()
		{
		}

	public void SetObjToFollow(GameObject _root)
		{
		_root.transform.parent = mFollowRoot.transform;
		}

	public void SetObjParent(GameObject _root)
		{
		_root.transform.parent = mSectionTray.mConfigLayer.transform;
		}

	public void SetSectionTray(SectionTray _section)
		{
		mSectionTray = _section;
		mFollowRoot = new GameObject();
		mFollowRoot.name = "followRoot";
		ToolsEx.SetGameObjectParent(mFollowRoot, mSectionTray.mSectionRootStamp.transform);
		}

	/// <summary>
	/// Only the z of followRoot is preserved. Example: camera x 100 and screen width 50 give
	/// CleanStartX 60, so an inactive living unit at x 59 is destroyed while one at x 60 stays.
	/// Active units are never removed.
	/// </summary>
	public void Update(Vector3 _CameraPos)
		{
		Vector3 pos = mFollowRoot.transform.position;
		pos.x = _CameraPos.x;
		pos.y = _CameraPos.y;
		mFollowRoot.transform.position = pos;

		float CleanStartX = _CameraPos.x - DisplayTool.mScreenWidth * 0.8f;
		SectionUnitTray SUTray = mSectionTray.mSectionUnitMgr;
		List<SpriteUnit> spriteList = SUTray.mSpriteList;
		for(int i = 0;i < spriteList.Count;i++)
			{
			SpriteUnit Unit = spriteList[i];
			if(Unit.mRoot.activeInHierarchy == false)
				{
				if(!Unit.mIsDead)
					{
					if(Unit.mRoot.transform.position.x >= CleanStartX)
						continue;
					}
				Unit.Destory();
				spriteList.RemoveAt(i);
				// Stepping i back after RemoveAt keeps the unit that slid into slot i from being
				// skipped.
				--i;
				continue;
				}
			}
		}

	public void Destory()
		{
		mFollowRoot = null;
		mSectionTray = null;
		}
	}
