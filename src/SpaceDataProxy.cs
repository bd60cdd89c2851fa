/*
 * Clones the children of a SpaceMemory root under this proxy's root. Each Update then shows only
 * the clones within 80% of a screen width of the last UpdatePos position. Init must run first to
 * create the list; SetData destroys the previous clones before cloning again.
 */
using System.Collections.Generic;
using UnityEngine;

//功能层物件：从场景记录中生成，只显示位置附近的物件
public class SpaceDataProxy
{
    protected SpaceMemory mSpaceMemory;
    protected GameObject mRoot;
    protected List<GameObject> mItemList;
    protected Vector3 mPos;

    public void Init(SpaceMemory _memory, GameObject _root)
    {
        mSpaceMemory = _memory;
        mRoot = _root;
        mItemList = new List<GameObject>();
    }

    public void SetData()
    {
        Clear();
        Transform src = mSpaceMemory.root.transform;
        for (int i = 0; i < src.childCount; ++i)
        {
            GameObject srcObj = src.GetChild(i).gameObject;
            GameObject go = GameObject.Instantiate(srcObj) as GameObject;
            go.SetGameObjectParent(mRoot.transform);
            // SetGameObjectParent zeroes the local transform, so the source's local position is
            // copied back afterwards; rotation and scale stay reset.
            go.transform.localPosition = srcObj.transform.localPosition;
            mItemList.Add(go);
        }
    }

    public void UpdatePos(Vector3 _pos)
    {
        mPos = _pos;
    }

    public void Update()
    {
        float range = DisplayTool.mScreenWidth * 0.8f;
        for (int i = 0; i < mItemList.Count; ++i)
        {
            GameObject go = mItemList[i];
            // Only x is compared: with a screen width of 1000 the range is 800, so a clone 900
            // units to either side is hidden.
            bool show = Mathf.Abs(go.transform.position.x - mPos.x) <= range;
            if (go.activeSelf != show)
            {
                go.SetActive(show);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < mItemList.Count; ++i)
        {
            GameObject.Destroy(mItemList[i]);
        }
        // The list is emptied at once, so later Update and SetData calls never see the destroyed
        // clones.
        mItemList.Clear();
    }
}
