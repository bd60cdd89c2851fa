/*
 * Displays the skill manager's currently executing skills as a row of icons cloned from a hidden
 * template child. Init builds a fixed pool of icon trays and registers for events.
 * SetSkillSnapShoot hides all trays, fills them in order from the executing skill list, and lays
 * them out either starting at the template position or centred on it. When a skill-end event
 * arrives, that skill's icon is hidden, an end effect is spawned in its place, and a 0.5 second
 * timer rebuilds the row. Destory frees the trays and unregisters the listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISkillGroup
{
    protected MHSkillMgr mSkillMgr;
    protected GameObject mRoot;
    protected tk2dSprite mTempIcon;
    protected List<UISkillIconTray> mSkillIconTrayList;
    protected GameObject mEftOverTemp;
    protected int mSortType;
    /// <summary>
    /// Init replaces this with its _showMax argument, which defaults to 8.
    /// </summary>
    protected int mMaxShowIcon = 6;
    /// <summary>
    /// Init replaces this with the template sprite's bounds width, so icons sit edge to edge.
    /// </summary>
    protected float mPreWidth = 65.0f;

    public UISkillGroup()
    {

    }

    public void Init(GameObject _root, int _showMax = 8)
    {
        mRoot = _root;

        mSkillMgr = ToolInterface.GetMoudleHandler<MHSkillMgr>();

        mTempIcon = ToolsEx.FindScriptInChild<tk2dSprite>(mRoot, "IconShowTemp");
        mTempIcon.gameObject.SetActive(false);

        // The end-effect template is optional; without it PlayEndEffect does nothing.
        Transform _endnromal = ToolsEx.FindScriptInChild<Transform>(mRoot, "UI_IconSkill_EndNormal");
        if (_endnromal != null)
        {
            mEftOverTemp = _endnromal.gameObject;
            mEftOverTemp.SetActive(false);
        }

        mSkillIconTrayList = new List<UISkillIconTray>();

        mMaxShowIcon = _showMax;

        for (int i = 0; i < mMaxShowIcon; i++)
        {
            GameObject _new = GameObject.Instantiate(mTempIcon.gameObject) as GameObject;

            // Clones share the template's parent, so their local positions are in the same space
            // as the template's.
            _new.transform.parent = mTempIcon.gameObject.transform.parent;

           
            UISkillIconTray trayskill = new UISkillIconTray();
            trayskill.Init(_new);
            trayskill.SetVisible(false);
            mSkillIconTrayList.Add(trayskill);
           
        }
        

        EventInterface.RegistEventListener(this);

        mSortType = 0;
        mPreWidth = mTempIcon.GetBounds().size.x;
    }

    public void SetSortMid()
    {
        mSortType = 1;
    }

    public void SetSkillSnapShoot()
    {
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            mSkillIconTrayList[i].SetVisible(false);
        }

        List<SkillExecuterBase> list = mSkillMgr.executeSkill;
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            // Skills beyond the pool size are not shown.
            if (i >= list.Count)
                break;
            SkillExecuterBase skillbase = list[i];

            mSkillIconTrayList[i].SetData(skillbase);
        }

        if (mSortType == 0)
        {
            reSetPos();
        }
        else
        {
            reSetMidPos();
        }
        
    }

    protected void reSetPos()
    {
        //重新计算位置
        Vector3 basepos = mTempIcon.transform.localPosition;
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            Vector3 nextpos = basepos;
            // Left-aligned layout: icon i sits i widths to the right of the template, so with
            // width 65 the third icon is at +130.
            nextpos.x = basepos.x + i * mPreWidth;
            mSkillIconTrayList[i].SetPos(nextpos);
        }
    }

    protected void reSetMidPos()
    {
        //重新计算位置
        Vector3 basepos = mTempIcon.transform.localPosition;

        int count = 0;
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            if (mSkillIconTrayList[i].mRoot.activeInHierarchy)
            {
                count++;
            }
        }
        // Shifts the row left by half its span so it centres on the template, counting only active
        // icons. Three active icons of width 65 give an offset of 65, placing them at -65, 0 and
        // 65.
        float xoffset = count * mPreWidth * 0.5f - mPreWidth * 0.5f;

        // With no icons or one icon, the row is not shifted.
        if (count <= 1)
        {
            xoffset = 0;
        }

        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            Vector3 nextpos = basepos;
            nextpos.x = basepos.x + i * mPreWidth - xoffset;
            mSkillIconTrayList[i].SetPos(nextpos);
        }
    }

    protected void OneSkillExit(SkillExecuterBase _outBase)
    {
        UISkillIconTray skillicon = null;
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            if (mSkillIconTrayList[i].mSkillExecuter == _outBase)
            {
                // TimeTickEvent rebuilds the row 0.5 seconds later; only the first tray matching
                // the ended skill is handled.
                TimeInterface.AddTimer(0.5f, TimeTickEvent, 1, false);
                skillicon = mSkillIconTrayList[i];
                skillicon.SetVisible(false);
                PlayEndEffect(skillicon);
                break;
            }
        }
    }

    protected void PlayEndEffect(UISkillIconTray _tray)
    {
        if (mEftOverTemp == null)
            return;
        GameObject endnomal = GameObject.Instantiate(mEftOverTemp) as GameObject;
        endnomal.transform.parent = mEftOverTemp.transform.parent;
        endnomal.transform.position = _tray.mRoot.transform.position;
        endnomal.SetActive(true);
    }

    protected void TimeTickEvent(TimeTick _tt)
    {
        SetSkillSnapShoot();
    }

    /// <summary>
    /// Called through EventInterface for Event_Skill_SkillEnd once Init has registered this object.
    /// </summary>
    [EventMethod(typeof(Event_Skill_SkillEnd))]
    protected void SkillEndEvent(Event_Skill_SkillEnd _skillend)
    {
        OneSkillExit(_skillend.mSkillExecuter);
    }

    protected void ClearList()
    {
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            mSkillIconTrayList[i].SetVisible(false);
        }
    }

    public void Destory()
    {
        for (int i = 0; i < mSkillIconTrayList.Count; i++)
        {
            mSkillIconTrayList[i].Destiny();
        }
        mSkillIconTrayList.Clear();
        mRoot = null;
        mTempIcon = null;

        EventInterface.UnRegistEventListener(this);
    }
}
