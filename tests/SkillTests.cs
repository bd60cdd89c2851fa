/*
 * Checks run skills: each game skill has an executer, skills bought before a run carry over,
 * rounds and uses end skills, and each skill reacts to its trigger. Unit builds a sprite stamp
 * with a config prefab shared per death type, Field places crystals, enemies, boxes, a special
 * reward and a challenge trigger around the player and hands them to the unit factory, and Kill
 * and HitJump produce the events skills react to. The trigger test starts a run, adds the skill
 * and then builds the field.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SkillTests : GameWorld
{
    static MHSkillMgr Skills { get { return ToolInterface.GetMoudleHandler<MHSkillMgr>(); } }
    static SpritePair Pair { get { return ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer; } }
    static GLP_GeneralHandler General { get { return GameRunWorld.Game.mGLP_General; } }

    //单位预制体：精灵标签与行为配置(无动画空闲，死亡时消失或播放死亡动画)
    static T Unit<T>(GameObject _parent, string _name, Vector2 _pos, eEditorSpriteType _type, eConfigDieType _die = eConfigDieType.Vanish) where T : SpriteStampBase
    {
        // A null name stamps the parent itself, as is done for the advanced crystal prefab.
        GameObject go = _name == null ? _parent : Child(_parent, _name);
        // This sets the world position, not a local offset.
        go.transform.position = _pos;
        T stamp = go.AddComponent<T>();
        stamp.mBaseType = _type;
        stamp.mDestoryType = eDestroyType.Touch;
        // There is one config prefab per death type, for example Test/SkillConfigVanish.
        stamp.mConfigPrefabe = Prefab("Test/SkillConfig" + _die);
        // The action and effect stamps are added only on the first use of that prefab, so later
        // units with the same death type do not add duplicates.
        if (stamp.mConfigPrefabe.GetComponent<ActionStamp>() == null)
        {
            ActionStamp action = stamp.mConfigPrefabe.AddComponent<ActionStamp>();
            action.Idle = eConfigIdleType.NoAnimation;
            action.Die = _die;
            stamp.mConfigPrefabe.AddComponent<UnitEffectStamp>();
        }
        return stamp;
    }

    static T Stamp<T>(GameObject _other, string _name) where T : SpriteStampBase
    {
        // A plain name makes Find search direct children only.
        return _other.transform.Find(_name).GetComponent<T>();
    }

    //主角身边的一段关卡：身边一颗水晶，远处两颗(仍在屏幕内)，五个敌人，一只水晶虫，一个符石箱，一个水晶箱，一个特殊奖励，一个挑战；地图把它交给单位工厂
    static GameObject Field()
    {
        // Every position is an offset from where the player is shown, so the field surrounds the
        // player.
        Vector2 pos = Pair.GetPlayerShowPos();
        GameObject root = new GameObject("SkillSection");
        root.AddComponent<SectionRootStamp>().mWidth = 1000;
        Child(root, "ConfigLayer");
        GameObject other = Child(Child(root, "FixedLayer"), "Other");
        Unit<SStamp_Reward>(other, "Near", pos, eEditorSpriteType.Reward_Crystal);
        Unit<SStamp_Reward>(other, "Far1", pos + new Vector2(500, 300), eEditorSpriteType.Reward_Crystal);
        Unit<SStamp_Reward>(other, "Far2", pos + new Vector2(500, -300), eEditorSpriteType.Reward_Crystal);
        for (int i = 0; i < 5; i++)
        {
            // Enemy0 to Enemy4 sit 50 apart, from 300 ahead and 500 up, so Enemy3 is at (450, 500)
            // from the player.
            Unit<SStamp_Enemy>(other, "Enemy" + i, pos + new Vector2(300 + i * 50, 500), eEditorSpriteType.Enemy);
        }
        Unit<SStamp_Enemy>(other, "Bug", pos + new Vector2(300, -500), eEditorSpriteType.Enemy).mSubType = EnemySubType.CrystalBug;
        Unit<SStamp_RewardObstacle>(other, "Rune", pos + new Vector2(600, 500), eEditorSpriteType.Reward_Obstacle);
        Unit<SStamp_RewardSpecial>(other, "Special", pos + new Vector2(600, -500), eEditorSpriteType.Reward_Special).mSubType = RewardSpecialSubType.SmashFlower;
        SStamp_RewardObstacle box = Unit<SStamp_RewardObstacle>(other, "Box", pos + new Vector2(600, 0), eEditorSpriteType.Reward_Obstacle, eConfigDieType.PreEffectAnimation);
        box.mSubType = RewardObstacleSubType.CrystalBox;
        // The crystal box dies with a pre-effect animation, so it gets a Model child with an
        // Animation component.
        Child(box.gameObject, "Model").AddComponent<Animation>();
        //挑战：击杀第四个敌人时开始，击杀第五个敌人即成功
        SStamp_Trigger trigger = Unit<SStamp_Trigger>(other, "Challenge", pos + new Vector2(300, 0), eEditorSpriteType.Trigger);
        trigger.mTriggerResult = eEditorTriggerResult.Challenge;
        trigger.mTrgger.mIsTurn = true;
        trigger.mTrgger.mType = eActionTriggerType.ObjDead;
        // The trigger watches Enemy3's death, and the challenge target is Enemy4, with a time
        // limit of 10.
        trigger.mTrgger.mDeadObjs = new GameObject[] { other.transform.Find("Enemy3").gameObject };
        trigger.mChallenge.mLogicType = eChallengeLogicType.AtkEnemy;
        trigger.mChallenge.mTriggerType = eChallengeTriggerType.Sparkle;
        trigger.mChallenge.mChallengeType = eChallengeType.ObjDead;
        trigger.mChallenge.mChallengeObjs = new GameObject[] { other.transform.Find("Enemy4").gameObject };
        trigger.mChallenge.mTimeLimit = 10;
        //公用物件：高级水晶
        mCommonStuffStamp stuff = Prefab(ResNameTable.Stuff_Prefab_CommonStuff).GetComponent<mCommonStuffStamp>();
        // The assignment inside the call stores the prefab on the shared stuff and stamps that
        // same prefab as an Advanced crystal.
        Unit<SStamp_Reward>(stuff.mAdvancedCrystal = Prefab("Test/AdvancedCrystal"), null, Vector2.zero, eEditorSpriteType.Reward_Crystal).mSubType = RewardCrystalSubType.Advanced;
        SectionTray tray = new SectionTray();
        // The tray is built from the root stamp and passed straight to the unit factory instead of
        // coming from a section scene.
        tray.Init(root.GetComponent<SectionRootStamp>());
        ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory.SetUpSectionUnit(tray);
        Step(20);
        return other;
    }

    //玩家按下再松开：普通飞行中的攻击成为撞击跳跃
    static void HitJump()
    {
        Pair.mStateMachine.StartToAtk();
        Pair.mStateMachine.EndToAtk();
    }

    static void Kill(GameObject _other, string _name, eUnitDieType _type = eUnitDieType.Touch)
    {
        // Kills through the stamp's owner, with Touch as the default death type.
        Stamp<SpriteStampBase>(_other, _name).mOwner.LifeInjured(_type);
    }

    [Fact]
    public void FactoryGivesEveryRunSkillItsExecuter()
    {
        StartGame();
        List<SkillGroupTray> groups = Global.mSkillSystemMgr.SkillGroupList.FindAll(_g => _g.mSkillType == eSkillType.GameSkill);
        // The number of game skill groups equals (int)InfiniteEn.
        Assert.Equal((int)eSkillConfig.InfiniteEn, groups.Count);
        foreach (SkillGroupTray group in groups)
        {
            // Executer class names are SE_ plus the skill enum name, for example SE_Shield.
            Assert.Equal("SE_" + group.mSkillenum, SkillFactory.GetSkillExecuter(group.mSkillList[0]).GetType().Name);
        }
    }

    [Fact]
    public void SkillsBoughtBeforeTheRunAreCarriedIntoIt()
    {
        //准备阶段：买下每个技能的第二级，幸运技能道具给两个随机技能
        GameRunWorld.RunGame(false, null, () =>
        {
            foreach (SkillGroupTray group in Global.mSkillSystemMgr.SkillGroupList.FindAll(_g => _g.mSkillType == eSkillType.GameSkill))
            {
                // mSkillList[1] is the second level of each group.
                Global.GainOneSkill(group.mSkillList[1].mConfig.id);
            }
            Global.mLevelPreData.mRandomSkill = 2;
        });
        // Only the two random skills become active, and the rest stay in the unused list.
        Assert.Equal(2, Skills.executeSkill.Count);
        Assert.Equal((int)eSkillConfig.InfiniteEn - 2, Skills.unUseSkill.Count);
        foreach (SkillExecuterBase skill in Skills.executeSkill)
        {
            // Config ids are enum value * 10 + level, so a second-level skill with enum value 3
            // has id 32.
            Assert.Equal((int)skill.mSkillEnum * 10 + 2, skill.mSingleSkillTray.mConfig.id);
            Assert.DoesNotContain(Skills.unUseSkill, _g => _g.mSkillenum == skill.mSkillEnum);
        }
    }

    [Fact]
    public void RoundSkillEndsAfterItsRoundsAndTimesSkillAfterItsUses()
    {
        GameRunWorld.RunGame();
        PairData data = Pair.mPairData;
        Skills.AddOneSkill(eSkillConfig.EnSpeedUp);
        Skills.AddOneSkill(eSkillConfig.Shield);
        //每关结算时减一轮
        Skills.RoundReduceAllSkill();
        Assert.Equal(25 * 1.3f, data.mRecoverSpeed, 3);
        Skills.RoundReduceAllSkill();
        Assert.Equal(25, data.mRecoverSpeed);
        Assert.Equal(eSkillConfig.Shield, Assert.Single(Skills.executeSkill).mSkillEnum);
        Assert.Contains(Skills.unUseSkill, _g => _g.mSkillenum == eSkillConfig.EnSpeedUp);
        //护盾挡下一次伤害后结束，无敌时间过后的伤害照常扣血
        Pair.BeInjure(Pair.mManPlayer);
        Assert.Empty(Skills.executeSkill);
        // After 240 steps the next hit costs a life, leaving 2.
        Step(60 * 4);
        Pair.BeInjure(Pair.mManPlayer);
        Assert.Equal(2, data.mLeftLife);
    }

    [Theory]
    [InlineData(eSkillConfig.Shield)]
    [InlineData(eSkillConfig.EnSpeedUp)]
    [InlineData(eSkillConfig.Feelwell)]
    [InlineData(eSkillConfig.FeelBlood)]
    [InlineData(eSkillConfig.CrystalExploit)]
    [InlineData(eSkillConfig.CrystalBite)]
    [InlineData(eSkillConfig.CrystalSearch)]
    [InlineData(eSkillConfig.CrystalBug)]
    [InlineData(eSkillConfig.Cleaner)]
    [InlineData(eSkillConfig.UpgradeWave)]
    [InlineData(eSkillConfig.ClampBonuses)]
    [InlineData(eSkillConfig.Spark)]
    [InlineData(eSkillConfig.InfiniteEn)]
    [InlineData(eSkillConfig.StoneBonuses)]
    [InlineData(eSkillConfig.Confident)]
    [InlineData(eSkillConfig.ChallengeBlood)]
    [InlineData(eSkillConfig.ChallengeBonuses)]
    [InlineData(eSkillConfig.SpecialFind)]
    [InlineData(eSkillConfig.StoneFind)]
    [InlineData(eSkillConfig.BoxBonuses)]
    public void SkillActsWhenItsTriggerComes(eSkillConfig _skill)
    {
        GameRunWorld.RunGame();
        PairData data = Pair.mPairData;
        GameRunData run = General.mGameRunData;
        //技能的配置行：必然触发的机率
        Config_Skill config = Global.mSkillSystemMgr.GetSkillGroupTray(_skill).GetTheHighSkill().mConfig;
        // These four skills fire by chance, so value1 = 1 forces them; the high-level config is
        // changed in place.
        if (_skill == eSkillConfig.CrystalSearch || _skill == eSkillConfig.ChallengeBlood || _skill == eSkillConfig.SpecialFind || _skill == eSkillConfig.StoneFind)
        {
            config.value1 = 1;
        }
        // Taken before the skill is added, for the ChallengeBlood check.
        int challengeAntiques = General.mValueAssist.GetRewardFromChallenge().AntiqueData.Count;
        Skills.AddOneSkill(_skill);
        GameObject field = Field();
        // Baseline taken after the field is built, so score checks use the difference.
        int crystal = General.mRunCrystalScore;
        SStamp_RewardObstacle rune;
        switch (_skill)
        {
            case eSkillConfig.Shield:
                Pair.BeInjure(Pair.mManPlayer);
                // With the shield the hit costs no life, so three remain.
                Assert.Equal(3, data.mLeftLife);
                break;
            case eSkillConfig.EnSpeedUp:
                data.mEnergy = 0;
                Step(30);
                // Energy goes from 0 to 25 * 1.3 / 2 = 16.25 over 30 steps.
                Assert.Equal(25 * 1.3f / 2, data.mEnergy, 2);
                break;
            case eSkillConfig.Feelwell:
                data.mEnergy = 50;
                Kill(field, "Enemy0");
                // One kill adds 5 energy, from 50 to 55.
                Assert.Equal(55, data.mEnergy);
                break;
            case eSkillConfig.FeelBlood:
                data.mLeftLife = 1;
                // The first four kills leave life at 1, and the fifth raises it to 2.
                for (int i = 0; i < 4; i++) Kill(field, "Enemy" + i);
                Assert.Equal(1, data.mLeftLife);
                Kill(field, "Enemy4");
                Assert.Equal(2, data.mLeftLife);
                break;
            case eSkillConfig.CrystalExploit:
                HitJump();
                Assert.Equal(1, run.mCrystal);
                break;
            case eSkillConfig.CrystalBite:
                Kill(field, "Enemy0");
                Assert.Equal(1, run.mCrystal);
                break;
            case eSkillConfig.CrystalSearch:
                Kill(field, "Enemy0");
                // With the skill forced, one kill gives 3 crystals.
                Assert.Equal(3, run.mCrystal);
                break;
            case eSkillConfig.CrystalBug:
                Kill(field, "Bug");
                //敌人66水晶，技能500水晶的一半，各有5%浮动
                Assert.InRange(General.mRunCrystalScore - crystal, (66 + 250) * 0.95f, (66 + 250) * 1.05f);
                break;
            case eSkillConfig.Cleaner:
                SStamp_Bullet bullet = Unit<SStamp_Bullet>(Prefab("Test/SkillBullet"), "Bullet", Vector2.zero, eEditorSpriteType.Bullet);
                bullet.mLifeTime = 5;
                // The bullet, with a lifetime of 5, is spawned at the origin as a sub object of
                // Enemy0.
                SpriteUnit shot = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory.CreateSubObjects(Vector2.zero, bullet.gameObject, Stamp<SStamp_Enemy>(field, "Enemy0").mOwner);
                Pair.BeInjure(Pair.mManPlayer);
                // Hurting the player makes Cleaner kill the enemy shot.
                Assert.True(shot.mIsDead);
                break;
            case eSkillConfig.UpgradeWave:
                SectionUnitTray tray = Stamp<SStamp_Reward>(field, "Near").mOwner.mSectionUnitTray;
                HitJump();
                // After a hit jump, the last of the tray's three crystals is Advanced.
                Assert.Equal(new RewardCrystalSubType[] { RewardCrystalSubType.Normal, RewardCrystalSubType.Normal, RewardCrystalSubType.Advanced },
                    tray.mCrystalList.ConvertAll(_u => ((SStamp_Reward)_u.mSpriteStamp).mSubType));
                break;
            case eSkillConfig.ClampBonuses:
                float bonuses = run.mBonuses;
                // An AllMidAtk kill raises bonuses by 0.02.
                Kill(field, "Enemy0", eUnitDieType.AllMidAtk);
                Assert.Equal(bonuses + 0.02f, run.mBonuses, 4);
                break;
            case eSkillConfig.Spark:
                data.mEnergy = 50;
                HitJump();
                Assert.Equal(55, data.mEnergy, 3);
                break;
            case eSkillConfig.InfiniteEn:
                // Energy cost is switched on, yet energy is 100 after 30 steps.
                data.SetEnergyCost(true);
                Step(30);
                Assert.Equal(100, data.mEnergy);
                break;
            case eSkillConfig.StoneBonuses:
                rune = Stamp<SStamp_RewardObstacle>(field, "Rune");
                EventInterface.BroadCastEvent(new Event_Game_GetRewardObstacle() { mGetType = rune, mUnit = rune.mOwner });
                //符石33水晶，5%浮动
                Assert.InRange(General.mRunCrystalScore - crystal, 33 * 1.5f * 0.95f, 33 * 1.5f * 1.05f);
                break;
            case eSkillConfig.Confident:
            case eSkillConfig.ChallengeBlood:
            case eSkillConfig.ChallengeBonuses:
                // Life starts at 1 so Confident's extra life shows as 2.
                data.mLeftLife = 1;
                Kill(field, "Enemy3");
                Kill(field, "Enemy4");
                //挑战成功：奖励飞到界面后计入
                Step(180);
                // Each check applies only to its own skill and passes for the others.
                Assert.True(_skill != eSkillConfig.Confident || data.mLeftLife == 2);
                Assert.True(_skill != eSkillConfig.ChallengeBlood || General.mAntiqueList.Count == challengeAntiques + 1);
                //两个敌人各66水晶，挑战666水晶，各有5%浮动
                Assert.True(_skill != eSkillConfig.ChallengeBonuses || General.mRunCrystalScore - crystal > 1000);
                break;
            case eSkillConfig.BoxBonuses:
                Kill(field, "Box");
                Step(120);
                //水晶箱666水晶，5%浮动
                Assert.InRange(General.mRunCrystalScore - crystal, 666 * 1.5f * 0.95f, 666 * 1.5f * 1.05f);
                break;
            case eSkillConfig.SpecialFind:
                EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = Stamp<SStamp_RewardSpecial>(field, "Special") });
                Step(120);
                // With the skill forced, the special reward gives exactly one antique.
                Assert.Single(General.mAntiqueList);
                break;
            case eSkillConfig.StoneFind:
                rune = Stamp<SStamp_RewardObstacle>(field, "Rune");
                EventInterface.BroadCastEvent(new Event_Game_GetRewardObstacle() { mGetType = rune, mUnit = rune.mOwner });
                Step(120);
                Assert.Single(General.mAntiqueList);
                break;
        }
    }
}
