/*
 * Sells a skill group one level at a time. mBuyLevel counts purchases and indexes the next skill
 * in the group's list, and SetSkillGroup resets it to 0 and must run first. CostOne advances it
 * only when that next skill's mIsOwn is positive, then refreshes the shown count and price.
 */
using UnityEngine;

//准备界面货架上出售的道具，每购买一次升一级
public class UI_SkillSellTray : UI_SkillBaseTray
{
    public SkillSingleTray mCurrectBuySkill;
    protected int mBuyLevel;

    public override void SetSkillGroup(SkillGroupTray _skillgroup)
    {
        base.SetSkillGroup(_skillgroup);
        mBuyLevel = 0;
        mCurrectBuySkill = mSkillGroup.mSkillList[0];
        UpdateData();
    }

    //下一级要购买的道具
    protected SkillSingleTray GetNextSkill()
    {
        if (mBuyLevel >= mSkillGroup.mSkillList.Count)
            return null;
        return mSkillGroup.mSkillList[mBuyLevel];
    }

    public void UpdateData()
    {
        int left = 0;
        // Counts owned entries from the next level on, so bought levels drop out. For example,
        // with four levels, levels 0 and 2 owned and one bought, this shows 1.
        for (int i = mBuyLevel; i < mSkillGroup.mSkillList.Count; i++)
        {
            if (mSkillGroup.mSkillList[i].mIsOwn > 0)
                left++;
        }
        mTextAmount.text = left + string.Empty;
        int gold = GetCostGold();
        // Once every level is bought, GetCostGold gives -1 and the price text is left blank.
        mTextGold.text = gold < 0 ? string.Empty : gold + string.Empty;
    }

    //满级返回-1
    public int GetCostGold()
    {
        SkillSingleTray next = GetNextSkill();
        if (next == null)
            return -1;
        return next.mConfig.buy;
    }

    //仓库里没有下一级则购买失败
    public bool CostOne()
    {
        SkillSingleTray next = GetNextSkill();
        if (next == null || next.mIsOwn <= 0)
            return false;
        mCurrectBuySkill = next;
        mBuyLevel++;
        UpdateData();
        return true;
    }

    public SkillSingleTray GetBuySkillSingle()
    {
        // Returns null before the first purchase, because SetSkillGroup presets mCurrectBuySkill
        // to level 0 without buying it.
        if (mBuyLevel <= 0)
            return null;
        return mCurrectBuySkill;
    }

    public SkillSingleTray GetExplainSkill()
    {
        SkillSingleTray next = GetNextSkill();
        if (next == null)
            return mCurrectBuySkill;
        return next;
    }
}
