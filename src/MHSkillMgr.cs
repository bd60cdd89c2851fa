/*
 * Tracks which game skills can be granted and which are running. A skill group sits in either
 * mUnUseList (available) or mUseList (active), and each active group is backed by an executor in
 * mExecuteSkillList. AddOneSkill moves a group from available to active and starts its executor.
 * An executor ends only through Event_Skill_SkillEnd, which destroys it and puts its group back
 * among the available ones.
 */
using UnityEngine;
using System.Collections.Generic;
//技能管理：
//技能结束只能用事件来触发
public class MHSkillMgr : ModuleHandlerBase
{
    private MHGlobalData mGlobalData;
    private SkillSystemMgr mSkillSystem;
    /// <summary>
    /// Available groups: filled by SetCanUseSkills with GameSkill groups that have a usable level,
    /// and refilled from mUseList when skills end.
    /// </summary>
    private List<SkillGroupTray> mUnUseList;
    private List<SkillGroupTray> mUseList;

    private List<SkillExecuterBase> mExecuteSkillList;

    public List<SkillExecuterBase> executeSkill
    {
        get { return mExecuteSkillList; }
    }

    public List<SkillGroupTray> unUseSkill
    {
        get 
        {
            // Returns a copy, so callers can iterate it while AddOneSkill removes entries from the
            // real list.
            List<SkillGroupTray> mTemp = new List<SkillGroupTray>();

            for (int i = 0; i < mUnUseList.Count; i++)
            {
                mTemp.Add(mUnUseList[i]);
            }
            return mTemp; 
        }
    }

    //这边的随机就没有依次排除了，可能出现重复问题
    public void AddRandomSkill(int _number)
    {
        // A successful AddOneSkill removes the picked group, so the list shrinks; with 3 requested
        // and 2 available, two skills are added and the loop stops when the list is empty.
        for (int i = 0; i < _number && mUnUseList.Count > 0; i++)
        {
            if (i >= _number)
            {
                break;
            }
            int randomValue = Random.Range(0, mUnUseList.Count);
            SkillGroupTray mSkillGroupTray = mUnUseList[randomValue];
            AddOneSkill(mSkillGroupTray.mSkillenum);
        }
    }

    public void RoundReduceAllSkill()
    {
        if (mExecuteSkillList.Count <= 0)
        {
            return;
        }
        // Looping over an array copy keeps the iteration valid if mExecuteSkillList changes during
        // RoundReduce.
        SkillExecuterBase[] array = mExecuteSkillList.ToArray();
        for (int i = 0; i < array.Length; i++)
        {
            array[i].RoundReduce();
        }
    }

    //获得技能
    public SkillGroupTray AddOneSkill(eSkillConfig _skillconfig)
    {
        //获得技能层级
        SkillGroupTray mSkillGroupTray = null;
        // Only available groups are searched, so a skill that is already active logs an error and
        // returns null.
        for (int i = 0; i < mUnUseList.Count; i++)
        {
            if (mUnUseList[i].mSkillenum == _skillconfig)
            {
                mSkillGroupTray = mUnUseList[i];
                break;
            }
        }

        if (mSkillGroupTray == null)
        {
            Debug.LogError("无效的技能: "+_skillconfig+"当前技能无法使用，或者已经使用了");
            return null;
        }

        //找到对应的最高级里程
        SkillSingleTray theNewRecord = mSkillGroupTray.GetTheHighSkill();

        if (theNewRecord == null)
        {
            Debug.LogError("技能: "+_skillconfig+"没有可用的等级");
            return null;
        }
        //创建技能

        //创建一个执行器
        SkillExecuterBase mNewExecuter = SkillFactory.GetSkillExecuter(theNewRecord);

        if (mNewExecuter == null)
        {
            Debug.LogError("技能: "+_skillconfig+"没有找到可用的执行器");
            return null;
        }

        // The lists change only after the executor is created, initialised and started; every
        // earlier failure returns null and leaves all three lists as they were.
        mNewExecuter.Initialize(theNewRecord);

        mNewExecuter.Start();


        mUnUseList.Remove(mSkillGroupTray);

        mExecuteSkillList.Add(mNewExecuter);

        mUseList.Add(mSkillGroupTray);

        Debug.LogError("获得一个技能:"+mSkillGroupTray.mSkillenum.ToString());

        return mSkillGroupTray;
    }
    private void Update(TimeTick _tt)
    {
    }

    //---------
    protected void SetCanUseSkills()
    {
        // The list is cleared before refilling, so a repeated call does not duplicate groups.
        mUnUseList.Clear();
        //设置可用技能
        List<SkillGroupTray> mListAll = mSkillSystem.SkillGroupList;
        for (int j = 0; j < mListAll.Count; j++)
        {
            SkillGroupTray mSkillSys = mListAll[j];
            if (mSkillSys.mSkillType == eSkillType.GameSkill && mSkillSys.GetTheHighSkill() != null)
            {
                mUnUseList.Add(mSkillSys);
            }
        }
    }

    protected void ClearSkills()
    {
        for (int j = 0; j < mExecuteSkillList.Count; j++)
        {
            mExecuteSkillList[j].Destory();
        }
        mExecuteSkillList.Clear();

        // Every active group goes back to the available list once all its executors are destroyed.
        mUnUseList.AddRange(mUseList);
        mUseList.Clear();
    }

    protected void ExitSkill(SkillExecuterBase _executer)
    {
        _executer.Destory();
        mExecuteSkillList.Remove(_executer);

        SkillGroupTray mSkillGroup = null;
        for (int i = 0; i < mUseList.Count; i++)
        {
            // The first active group with the same skill enum as the executor is the one returned
            // to the available list.
            if (mUseList[i].mSkillenum == _executer.mSkillEnum)
            {
                mSkillGroup = mUseList[i];
                mUseList.RemoveAt(i);
                break;
            }
        }

        // If no group matches, the executor is still destroyed and removed, and the lists change
        // no further.
        if (mSkillGroup != null)
        {
            mUnUseList.Add(mSkillGroup);
        }
    }

    #region 事件处理
    [EventMethod((System.Int32)eGameEentGroup.Base)]
    protected void SkillEndEvent(Event_Skill_SkillEnd _skillend)
    {
        ExitSkill(_skillend.mSkillExecuter);
    }
    #endregion
    //--------------------
    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        EventInterface.RegistEventListener(this);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mSkillSystem = mGlobalData.mSkillSystemMgr;

        mUnUseList = new List<SkillGroupTray>();
        mUseList = new List<SkillGroupTray>();

        mExecuteSkillList = new List<SkillExecuterBase>();

        //这边用来设置技能系统
        SetCanUseSkills();
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Destory()
    {
        base.Destory();
        EventInterface.UnRegistEventListener(this);
        // Listening is unregistered before ClearSkills, so no skill-end event reaches ExitSkill
        // during teardown.
        ClearSkills();

        mUnUseList.Clear();
        mUseList.Clear();
    }
}
