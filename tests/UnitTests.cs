/*
 * Exercises the game-run stage by building section units by hand, feeding touches and stepping
 * frames, then checking unit and pair states, deaths, lives, energy and sound switches.
 * SectionAhead makes a section root in front of the pair, Unit and its helpers hang configured
 * units under it, and SetUp hands the finished section to the map's unit factory, so units must be
 * built before SetUp. Listener records broadcast events, while Touch and StepUntil drive input and
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UnitTests : GameWorld
{
    //跑关阶段：关卡开始后组合在普通飞行
    static void Run()
    {
        GameRunWorld.RunGame();
    }

    static SpritePair Pair { get { return ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer; } }

    class Listener
    {
        public List<Event_State_UnitDead> mDead = new List<Event_State_UnitDead>();
        public List<bool> mShownAtDeath = new List<bool>();
        public List<string> mLog = new List<string>();
        /// <summary>
        /// The active flag is read inside the handler, capturing whether the dead unit's root was
        /// still shown when the event arrived.
        /// </summary>
        [EventMethod(0)] void On(Event_State_UnitDead _e) { mDead.Add(_e); mShownAtDeath.Add(_e.mDeadSpr.mRoot.activeSelf); }
        [EventMethod(0)] void On(Event_Item_TakeItem _e) { mLog.Add("Take" + _e.mItemType); }
        /// <summary>
        /// State changes are logged by type name with "EState_Pair" removed, so EState_PairSprint
        /// logs as "Sprint".
        /// </summary>
        [EventMethod(0)] void On(Event_State_ChangeEvent _e) { mLog.Add(_e.mNextState.GetType().Name.Replace("EState_Pair", "")); }
        [EventMethod(0)] void On(Event_PairState_HitJumpStart _e) { mLog.Add("HitJumpStart"); }
        [EventMethod(0)] void On(Event_PairState_DeadFront _e) { mLog.Add("DeadFront"); }
    }

    static Listener Listen()
    {
        Listener listener = new Listener();
        EventInterface.RegistEventListener(listener);
        return listener;
    }

    //段落预制体：单位挂在FixedLayer/Other下
    static GameObject SectionAhead(float _ahead)
    {
        GameObject root = new GameObject("TestSection");
        root.AddComponent<SectionRootStamp>().mWidth = 1000;
        // The section starts _ahead units right of the pair's current x, is 1000 wide, and returns
        // its Other layer for units.
        root.transform.position = new Vector3(Pair.mRoot.transform.position.x + _ahead, 0, 0);
        Child(root, "ConfigLayer");
        return Child(Child(root, "FixedLayer"), "Other");
    }

    //地图把段落交给单位工厂
    static void SetUp(GameObject _other)
    {
        SectionTray tray = new SectionTray();
        // Two parents up from Other is the section root, so SetUp only accepts the object
        // SectionAhead returned.
        tray.Init(_other.transform.parent.parent.GetComponent<SectionRootStamp>());
        ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory.SetUpSectionUnit(tray);
    }

    //单位预制体：标签、模型动画、碰撞体，资源配置上的行为
    static T Unit<T>(GameObject _parent, float _x, eEditorSpriteType _type, eDestroyType _destroy, eTriggerOrHarmType _collider, eConfigDieType _die = eConfigDieType.Vanish) where T : SpriteStampBase
    {
        GameObject go = Child(_parent, _type.ToString());
        go.transform.localPosition = new Vector3(_x, 0, 0);
        Child(go, "Model").AddComponent<Animation>();
        T stamp = go.AddComponent<T>();
        stamp.mBaseType = _type;
        stamp.mDestoryType = _destroy;
        GameObject body = Child(go, "Collider");
        // Each unit gets a radius-40 trigger circle on a Collider child whose TriggerColliderStamp
        // points back at the unit and marks it as body or harm part.
        CircleCollider2D circle = body.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 40;
        TriggerColliderStamp col = body.AddComponent<TriggerColliderStamp>();
        col.mSpriteStampBase = stamp;
        col.mTriggerOrHarmType = _collider;
        stamp.mConfigPrefabe = Config(eConfigIdleType.NoAnimation, eConfigAtkType.NoAtk, _die);
        return stamp;
    }

    static GameObject Config(eConfigIdleType _idle, eConfigAtkType _atk, eConfigDieType _die)
    {
        // The prefab name joins the three enum names, e.g. Test/Config_NoAnimationNoAtkVanish; an
        // object that already has an ActionStamp is returned unchanged rather than given duplicate
        // components.
        GameObject config = Prefab("Test/Config_" + _idle + _atk + _die);
        if (config.GetComponent<ActionStamp>() == null)
        {
            ActionStamp action = config.AddComponent<ActionStamp>();
            action.Idle = _idle;
            action.Atk = _atk;
            action.Die = _die;
            config.AddComponent<UnitEffectStamp>();
            config.AddComponent<SoundStamp>();
        }
        return config;
    }

    //冰刺陷阱：碰到就伤人
    static SStamp_Trap Trap(float _ahead)
    {
        GameObject other = SectionAhead(_ahead);
        SStamp_Trap trap = Unit<SStamp_Trap>(other, 0, eEditorSpriteType.Trap, eDestroyType.Touch, eTriggerOrHarmType.Harm);
        trap.mSubType = eSubTrapType.IceThorn;
        SetUp(other);
        return trap;
    }

    static SStamp_Bullet Bullet(GameObject _prefab, float _speed)
    {
        SStamp_Bullet bullet = Unit<SStamp_Bullet>(_prefab, 0, eEditorSpriteType.Bullet, eDestroyType.Touch, eTriggerOrHarmType.Harm);
        bullet.mMoveType = BulletMoveType.LeftStraight;
        // Current and maximum speed are equal, so bullets fly straight left at a fixed rate, with
        // a lifetime of 5.
        bullet.mSpeed = bullet.mMaxSpeed = _speed;
        bullet.mLifeTime = 5;
        return bullet;
    }

    //屏幕右半边是点击区
    static void Touch(bool _down)
    {
        // One touch at three quarters of the width and half the height, inside the right-half tap
        // area; an empty array releases it.
        Input.SetTouches(_down ? new Touch[] { new Touch() { position = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f) } } : new Touch[0]);
    }

    static void StepUntil(System.Func<bool> _done, int _max = 240)
    {
        // The condition is checked before each frame, for at most _max frames (240 is four seconds
        // at 1/60); reaching the limit does not fail, so the asserts that follow must.
        for (int i = 0; i < _max && !_done(); i++) Step(1);
    }

    [Fact]
    public void EnemyAttacksAndDiesWhenHit()
    {
        Run();
        Listener listener = Listen();
        GameObject other = SectionAhead(900);
        SStamp_Enemy enemy = Unit<SStamp_Enemy>(other, 0, eEditorSpriteType.Enemy, eDestroyType.Both, eTriggerOrHarmType.Body);
        enemy.mConfigPrefabe = Config(eConfigIdleType.Normal, eConfigAtkType.Shooter, eConfigDieType.Vanish);
        enemy.mTrgger.mIsTurn = true;
        // Placed 900 ahead with an 800 trigger distance, the enemy idles until the pair comes
        // within range, then attacks.
        enemy.mTrgger.mTirggerDistance = 800;
        enemy.mShooter.mIsTurn = true;
        enemy.mShooter.mShootTime = 0.3f;
        enemy.mShooter.mShootAtk = Bullet(Prefab("Test/EnemyBullet"), 300).gameObject;
        Child(enemy.gameObject, "atkpos").transform.localPosition = new Vector3(0, 300, 0);
        SetUp(other);
        SpriteUnit unit = enemy.mOwner;
        Assert.IsType<EState_CommonIdle>(unit.mStateMachine.currentState);

        //走近后攻击：攻击动画播到事件帧时射出子弹
        Animation anim = unit.mAnimator.mAnimator;
        StepUntil(() => anim["attack"].enabled);
        Assert.IsType<EState_CommonAtk>(unit.mStateMachine.currentState);
        // The "atk" animation event is fired by hand; it spawns the bullet into the section's
        // sprite list.
        anim.GetComponent<AnimationEventCall>().OnAnimationEvent("atk");
        SpriteUnit bullet = unit.mSectionUnitTray.mSpriteList.Find(_u => _u.type == eSpriteType.Bullet);
        float bulletX = bullet.mRoot.transform.position.x;
        Step(10);
        // At 300 units per second, 10 frames at 1/60 move the bullet 50 units left, past the
        // 30-unit margin.
        Assert.True(bullet.mRoot.transform.position.x < bulletX - 30);

        //冲刺撞上去：死亡状态、消失、广播死亡
        Touch(true);
        StepUntil(() => listener.mDead.Count > 0);
        Touch(false);
        Assert.Same(unit, listener.mDead[0].mDeadSpr);
        Assert.Equal(eUnitDieType.Sprite, listener.mDead[0].mDieType);
        Assert.IsType<EState_CommonDie>(unit.mStateMachine.currentState);
        Assert.False(unit.mRoot.activeSelf);
    }

    [Fact]
    public void PairStateFollowsItsDrivingEvents()
    {
        Run();
        Listener listener = Listen();
        // Attached to the pair as well, the listener hears the pair's own events; the final log
        // fixes the expected order of states and events.
        Pair.AddEventListener(listener);
        //按住：夹击后冲刺，能量耗尽回到普通飞行
        Touch(true);
        // Holding 30 frames passes MidAtk into Sprint; four seconds later energy is spent and the
        // pair falls back to NormalFly.
        Step(30);
        Assert.IsType<EState_PairSprint>(Pair.mStateMachine.currentState);
        Step(60 * 4);
        Assert.IsType<EState_PairNormalFly>(Pair.mStateMachine.currentState);
        Touch(false);
        Step(60 * 2);
        //点一下：跳跃，跳完回到普通飞行
        Touch(true);
        // Two frames down and two up make a tap, giving HitJumpStart and then HitJump, which
        // returns to NormalFly within two seconds.
        Step(2);
        Touch(false);
        Step(2);
        Assert.IsType<EState_PairHitJump>(Pair.mStateMachine.currentState);
        Step(60 * 2);
        Assert.IsType<EState_PairNormalFly>(Pair.mStateMachine.currentState);
        //最后一条命被陷阱伤到：死亡
        Pair.mPairData.mLeftLife = 1;
        Trap(300);
        Step(60 * 2);
        Assert.True(Pair.mIsDead);
        Assert.Equal(new List<string>() { "MidAtk", "Sprint", "NormalFly", "NormalFly", "MidAtk", "HitJumpStart", "HitJump", "NormalFly", "Dead", "DeadFront" }, listener.mLog);
    }

    [Fact]
    public void DeviceBulletTravelsAndHitsThePair()
    {
        Run();
        Listener listener = Listen();
        SBS_BulletData data = new SBS_BulletData();
        data.mTarget = Bullet(Prefab("Test/BossBullet"), 600).gameObject;
        data.mMultipleShoot = 1;
        Vector3 from = Pair.mRoot.transform.position + new Vector3(800, 0, 0);
        // The boss bullet starts 800 ahead of the pair, flies left and lands in the common
        // section's tray.
        GameRunWorld.Game.mShootStrategy.StartToBossBulletShoot(null, from, data, true, Vector3.left);
        SectionUnitTray common = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.mCommonSectionTray.mSectionUnitMgr;
        SpriteUnit bullet = common.mSpriteList.Find(_u => _u.type == eSpriteType.Bullet);
        Step(6);
        // 600 units per second over 6 frames is 60 units, clearing the 30-unit margin.
        Assert.True(bullet.mRoot.transform.position.x < from.x - 30);
        //打中：组合掉血回弹，子弹死亡消失，随后被公共段落清掉
        StepUntil(() => listener.mDead.Count > 0);
        Assert.Same(bullet, listener.mDead[0].mDeadSpr);
        Assert.False(bullet.mRoot.activeSelf);
        // The hit takes one of three lives and puts the pair into RollBack; two frames later the
        // common section has dropped the bullet and its root is destroyed, which Unity's ==
        // reports as null.
        Assert.Equal(2, Pair.mPairData.mLeftLife);
        Assert.IsType<EState_PairRollBack>(Pair.mStateMachine.currentState);
        Step(2);
        Assert.DoesNotContain(bullet, common.mSpriteList);
        Assert.True(bullet.mRoot == null);
    }

    [Fact]
    public void EnergyItemRefillsThePairWhenTouched()
    {
        Run();
        Listener listener = Listen();
        //冲刺耗掉大半能量
        Touch(true);
        Step(200);
        Touch(false);
        Step(2);
        GameObject other = SectionAhead(150);
        SStamp_Item item = Unit<SStamp_Item>(other, 0, eEditorSpriteType.Item, eDestroyType.Touch, eTriggerOrHarmType.Body);
        item.mSubType = ItemSubType.Enenger;
        SetUp(other);
        float before = 0;
        // before holds the energy just ahead of the frame in which the item is taken, so the
        // difference is the refill, expected between 50 and 51.
        for (int i = 0; i < 120 && listener.mLog.Count == 0; i++)
        {
            before = Pair.mPairData.mEnergy;
            Step(1);
        }
        // Taking the item logs TakeEnenger once, kills and hides the item, and costs no life.
        Assert.Equal(new List<string>() { "TakeEnenger" }, listener.mLog);
        Assert.InRange(Pair.mPairData.mEnergy - before, 50f, 51f);
        Assert.Same(item.mOwner, listener.mDead[0].mDeadSpr);
        Assert.False(item.gameObject.activeSelf);
        Assert.Equal(3, Pair.mPairData.mLeftLife);
    }

    //声音预制体：资源戳写明注册名
    static void SoundPrefabs(params eSoundPlay[] _sounds)
    {
        foreach (eSoundPlay sound in _sounds)
        {
            string name = sound.ToString();
            // Names beginning music_ go under Sound/Music/, all others under Sound/Audio/, each
            // with a SoundResStamp naming its sound and an AudioSource.
            GameObject res = Prefab((name.StartsWith("music_") ? "Sound/Music/" : "Sound/Audio/") + name);
            res.AddComponent<SoundResStamp>().mSoundType = sound;
            res.AddComponent<AudioSource>();
        }
    }

    [Fact]
    public void SoundPlaysOnlyWhileItsSwitchIsOn()
    {
        SoundPrefabs(eSoundPlay.g_getitem, eSoundPlay.music_a1);
        StartGame();
        AudioMono eft = Global.PlayAudio(eSoundPlay.g_getitem);
        Assert.True(eft.mSource.isPlaying);
        // g_hitjump has no registered prefab here, so playing it yields null; with the effect
        // switch off, g_getitem yields null too.
        Assert.Null(Global.PlayAudio(eSoundPlay.g_hitjump));
        Global.SetSoundEftSwitch(0);
        Assert.Null(Global.PlayAudio(eSoundPlay.g_getitem));

        Global.mSoundMgr.PlayBGM(eSoundPlay.music_a1.ToString());
        AudioSource bgm = Global.mSoundMgr.nowPlayBgm.mSource;
        Assert.True(bgm.isPlaying);
        Global.SetSoundSwitch(0);
        // The music switch stops and restarts the same background source.
        Assert.False(bgm.isPlaying);
        Global.SetSoundSwitch(1);
        Assert.True(bgm.isPlaying);
        //一次性音效播完即销毁，背景音乐循环
        Step(60 * 6);
        // After six seconds the one-shot effect object is destroyed, which Unity's == reports as
        // null, while the looping music source survives.
        Assert.True(eft == null);
        Assert.True(bgm != null);

        //开关随存档保留到下次启动
        PlayerPrefs.Save();
        EngineLoop.Reset();
        PlayerPrefs.Reload();
        SoundPrefabs(eSoundPlay.g_getitem);
        StartGame();
        Assert.Null(Global.PlayAudio(eSoundPlay.g_getitem));
    }

    //碰撞规则：单位类型、摧毁方式、碰撞体是身体还是伤害部位、组合是否在冲刺，决定谁受伤
    [Theory]
    [InlineData(eEditorSpriteType.Enemy, eDestroyType.MidAtk, eTriggerOrHarmType.Body, true, false)]
    [InlineData(eEditorSpriteType.Enemy, eDestroyType.Both, eTriggerOrHarmType.Body, false, false)]
    [InlineData(eEditorSpriteType.Enemy, eDestroyType.Both, eTriggerOrHarmType.Harm, true, false)]
    [InlineData(eEditorSpriteType.Trap, eDestroyType.Sprint, eTriggerOrHarmType.Harm, true, true)]
    [InlineData(eEditorSpriteType.Trap, eDestroyType.Sprint, eTriggerOrHarmType.Harm, false, false)]
    [InlineData(eEditorSpriteType.Reward_Crystal, eDestroyType.Touch, eTriggerOrHarmType.Body, false, true)]
    public void TouchHurtsEitherTheUnitOrThePair(eEditorSpriteType _type, eDestroyType _destroy, eTriggerOrHarmType _collider, bool _sprint, bool _unitDies)
    {
        // Expected lives are 3 when the unit dies and 2 otherwise, so each row asserts exactly one
        // side is hurt: an Enemy with MidAtk hit on its body while sprinting survives and costs a
        // life, while an IceThorn trap with Sprint dies only when sprinted into.
        Run();
        GameObject other = SectionAhead(400);
        SpriteStampBase stamp;
        if (_type == eEditorSpriteType.Enemy)
        {
            stamp = Unit<SStamp_Enemy>(other, 0, _type, _destroy, _collider);
        }
        else if (_type == eEditorSpriteType.Trap)
        {
            SStamp_Trap trap = Unit<SStamp_Trap>(other, 0, _type, _destroy, _collider);
            trap.mSubType = eSubTrapType.IceThorn;
            stamp = trap;
        }
        else
        {
            stamp = Unit<SStamp_Reward>(other, 0, _type, _destroy, _collider);
        }
        SetUp(other);
        Touch(_sprint);
        // 150 frames is 2.5 s for the pair to reach the unit 400 ahead; Touch(false) on non-sprint
        // rows simply sets no touch.
        Step(150);
        Assert.Equal(_unitDies, stamp.mOwner.mIsDead);
        Assert.Equal(_unitDies ? 3 : 2, Pair.mPairData.mLeftLife);
    }

    //死亡方式：消失的当场隐藏；播死亡动画的等动画事件再隐藏；变身的留在场上；碰撞体都关掉
    [Fact]
    public void DieTypeDecidesHowADeadEnemyLeaves()
    {
        Run();
        Listener listener = Listen();
        GameObject other = SectionAhead(500);
        eConfigDieType[] dies = new eConfigDieType[] { eConfigDieType.Vanish, eConfigDieType.Animation, eConfigDieType.ChangeState };
        List<SpriteStampBase> enemies = new List<SpriteStampBase>();
        for (int i = 0; i < dies.Length; i++)
        {
            // Three enemies 200 apart, one per die type, all with destroy type Both; sprinting
            // runs through all of them.
            enemies.Add(Unit<SStamp_Enemy>(other, i * 200, eEditorSpriteType.Enemy, eDestroyType.Both, eTriggerOrHarmType.Body, dies[i]));
        }
        SetUp(other);
        Touch(true);
        StepUntil(() => listener.mDead.Count == 3);
        Touch(false);
        // Only the Vanish enemy is already hidden when its death is broadcast; the Animation one
        // plays "dead" and hides on that clip's "end" event, the ChangeState one stays active 60
        // frames later, and every collider child is off.
        Assert.Equal(new List<bool>() { false, true, true }, listener.mShownAtDeath);
        foreach (SpriteStampBase enemy in enemies)
        {
            Assert.False(enemy.GetComponentInChildren<TriggerColliderStamp>(true).gameObject.activeSelf);
        }
        Animation anim = enemies[1].mOwner.mAnimator.mAnimator;
        Assert.True(anim["dead"].enabled);
        anim.GetComponent<AnimationEventCall>().OnAnimationEvent("end");
        Assert.False(enemies[1].gameObject.activeSelf);
        Step(60);
        Assert.True(enemies[2].gameObject.activeSelf);
    }

    //伤害：一次掉一条命，之后约三秒无敌(计时按帧时间、在物理帧里走)，无敌时再碰不掉血
    [Fact]
    public void PairLosesOneLifePerHitOutsideItsInvincibleTime()
    {
        Run();
        Trap(300);
        // The first trap hit takes one life and starts invincibility.
        StepUntil(() => Pair.mPairData.mLeftLife < 3);
        Assert.Equal(2, Pair.mPairData.mLeftLife);
        Assert.True(Pair.Invincible);
        // A second trap 150 ahead is passed during invincibility at no cost, with the pair's x
        // ending beyond it.
        SStamp_Trap passed = Trap(150);
        Step(90);
        Assert.True(Pair.mManPlayer.mRoot.transform.position.x > passed.transform.position.x);
        Assert.Equal(2, Pair.mPairData.mLeftLife);
        int frames = 90;
        // Counting continues from the 90 frames already stepped; invincibility must end between
        // frames 150 and 240, which is 2.5 to 4 s at 1/60.
        for (; frames < 300 && Pair.Invincible; frames++) Step(1);
        Assert.InRange(frames, 150, 240);
        Trap(150);
        // Once invincibility has ended, a third trap takes the next life, leaving 1 and the pair
        // alive.
        StepUntil(() => Pair.mPairData.mLeftLife < 2);
        Assert.Equal(1, Pair.mPairData.mLeftLife);
        Assert.False(Pair.mIsDead);
    }
}
