/*
 * Maps a skill's group type to a new executor object. Each call builds a fresh SE_ instance for
 * the SkillSingleTray's group, or logs an error and returns null when the group has no case.
 */
using UnityEngine;

public class SkillFactory
{
    public static SkillExecuterBase GetSkillExecuter(SkillSingleTray _singSkill)
    {
        // Stays null unless a case below matches.
        SkillExecuterBase exec = null;

        // Dispatch uses the group type from GetGroupType, so skills that share a group get the
        // same executor class.
        eSkillConfig stype = _singSkill.GetGroupType();

        // Each case creates a new instance, and nothing is cached, so every call returns a
        // separate object.
        switch (stype)
        {
            case eSkillConfig.Shield:             //护盾技能
                exec = new SE_Shield();
                break;
            case eSkillConfig.EnSpeedUp:          //收取速度
                exec = new SE_EnSpeedUp();
                break;
            case eSkillConfig.Feelwell:           //增加母体最大血量
                exec = new SE_Feelwell();
                break;
            case eSkillConfig.FeelBlood:          //恢复母体血量
                exec = new SE_FeelBlood();
                break;
            case eSkillConfig.CrystalExploit:     //增加余震
                exec = new SE_CrystalExploit();
                break;
            case eSkillConfig.CrystalBite:        //增加眼前取粒子
                exec = new SE_CrystalBite();
                break;
            case eSkillConfig.CrystalSearch:      //增加全屏取粒子
                exec = new SE_CrystalSearch();
                break;
            case eSkillConfig.CrystalBug:         //提升母体获得粒子数量
                exec = new SE_CrystalBug();
                break;
            case eSkillConfig.Cleaner:            //清除技能
                exec = new SE_Cleaner();
                break;
            case eSkillConfig.UpgradeWave:        //提升母体余震威力
                exec = new SE_UpgradeWave();
                break;
            case eSkillConfig.ClampBonuses:       //更快摄取奖励
                exec = new SE_ClampBonuses();
                break;
            case eSkillConfig.Spark:              //给予激活会火花
                exec = new SE_Spark();
                break;
            case eSkillConfig.Confident:          //战斗后恢复母体血量
                exec = new SE_Confident();
                break;
            case eSkillConfig.ChallengeBlood:     //挑战怪物概率提升
                exec = new SE_ChallengeBlood();
                break;
            case eSkillConfig.ChallengeBonuses:   //挑战怪物奖励数量增加
                exec = new SE_ChallengeBonuses();
                break;
            case eSkillConfig.SpecialFind:        //飞行子关卡挑战概率
                exec = new SE_SpecialFind();
                break;
            case eSkillConfig.StoneFind:          //护盾符石出现概率
                exec = new SE_StoneFind();
                break;
            case eSkillConfig.BoxBonuses:         //粒子箱子奖励数量
                exec = new SE_BoxBonuses();
                break;
            case eSkillConfig.StoneBonuses:       //碎石奖励数量增加
                exec = new SE_StoneBonuses();
                break;
            case eSkillConfig.InfiniteEn:         //无限制收取碎片技能
                exec = new SE_InfiniteEn();
                break;
            default:
                // An unmapped group logs the enum value and falls through with exec still null.
                Debug.LogError("没有找到对应的技能执行器:"+stype);
                break;
        }

        // Null here means the group was not mapped, so callers must check the result before using
        // the executor.
        return exec;
    }
}
