/*
 * Turns a section's editor-placed map data into runtime SpriteUnit objects, and also spawns
 * bullets, the boss, the skull, common objects and sub-objects on request during play.
 * SetUpSectionUnit drives section setup: it keeps one generator per group chosen by difficulty,
 * builds units for the fixed generator and each active group generator, places side-group units in
 * the shared common section, and registers the resulting tray with the unit module. Non-bullet
 * units go through CreateSpriteUnit, which picks a Generate* builder by the stamp's base type and
 * then attaches idle, attack and die states from the stamp's config prefab. Bullets take a
 * separate path through CreateBullet or CreateBulletSide, which add life, damage and movement
 * handlers. Init must run before any other call, since it fills the module handles and managers
 * the other methods read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MapToUnitFactory
{

	/// <summary>
	/// Global module handle: its manual-data flags override the difficulty and challenge choice,
	/// and its effect factory plays appear effects.
	/// </summary>
	private MHGlobalData	mGlobalData;
	/// <summary>
	/// Global resource module that supplies the common object prefabs by eCommonObjs key.
	/// </summary>
	private MHGlobalRes		mGlobalRes;

	/// <summary>
	/// Taken from the SectionMgr passed to Init; supplies the skull object, the current section's
	/// resource stamp and the run difficulty.
	/// </summary>
	private LevelDataMgr	mLevelDataMgr;
	/// <summary>
	/// Owns the common section tray that side units, unowned bullets, the skull and the boss join,
	/// and the common manager that objects are handed to through SetObjToFollow.
	/// </summary>
	private SectionMgr		mSectionMgr;
	/// <summary>
	/// Unit module the finished section tray is registered with; the Generate* methods declare
	/// locals of the same name, which hide this field inside them.
	/// </summary>
	private MHUnit			mUnit;

	/// <summary>
	/// Leaves every field null; Init fills them.
	/// </summary>
	public MapToUnitFactory()
	{
		;
	}

	#region 效果逻辑

	/// <summary>
	/// Resolves the module handles and keeps the section manager and its level data manager; must
	/// be called once before any create method.
	/// </summary>
	public void Init(SectionMgr _dataMgr)
	{
		mGlobalData	= ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		mUnit		= ToolInterface.GetMoudleHandler<MHUnit>();
		mGlobalRes	= ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
		mSectionMgr	= _dataMgr;
		mLevelDataMgr = _dataMgr.mLevelDataMgr;
	}

	/// <summary>
	/// Builds the unit tray for one section. The tray is created and stored on the section first so
	/// later steps can reach it through the section. FilterTheGroup must run before SetUpGroup
	/// because SetUpGroup reads each group's mActiveGenerate. Registration comes last, once all
	/// units are added.
	/// </summary>
	public SectionUnitTray SetUpSectionUnit(SectionTray _section)
	{
		SectionUnitTray	cunitraytry = new SectionUnitTray();
		cunitraytry.SetUP(_section);
		_section.mSectionUnitMgr = cunitraytry;

		FilterTheGroup(_section);
		SetUpGroup(_section,cunitraytry);
		SetUpSideGroup(_section);
		mUnit.RegisterSectionUnitTray(cunitraytry);

		return cunitraytry;
	}

	/// <summary>
	/// Wraps the skull object from the level data manager in a unit, adds it to the common section
	/// tray and to SetObjToFollow, then finishes creation; returns null if the object's stamp type
	/// has no builder.
	/// </summary>
	public SpriteUnit CreateShootSkull()
	{
		// The object is used as returned, without Instantiate.
		GameObject ShootEftObj = mLevelDataMgr.GetSkull();
		SpriteStampBase ShootBase = ShootEftObj.GetComponent<SpriteStampBase>();
		SpriteUnit objUnit = CreateSpriteUnit(ShootBase);

		if(objUnit != null)
		{
			objUnit.mSectionUnitTray = mSectionMgr.mCommonSectionTray.mSectionUnitMgr;
			mSectionMgr.mCommonSectionTray.mSectionUnitMgr.AddSpriteUnit(objUnit);
			mSectionMgr.mCommonMgr.SetObjToFollow(objUnit.mRoot);
			objUnit.CreateEnd();
		}
		return objUnit;

	}

	/// <summary>
	/// Instantiates the boss prefab of the current section's resource stamp and wires it like the
	/// skull, also handing the unit the boss bullet data component from the same object. The copy
	/// is activated only when a unit was built.
	/// </summary>
	public SpriteUnit CreateBoss()
	{
		SectionResStamp stamp = mLevelDataMgr.GetCurrentResStamp();
		GameObject objParam = GameObject.Instantiate(stamp.mBoss);
		SpriteStampBase objBase = objParam.GetComponent<SpriteStampBase>();
		SpriteUnit objUnit = CreateSpriteUnit(objBase);

		if(objUnit != null)
		{
			objParam.SetActive(true);
			objUnit.mSectionUnitTray = mSectionMgr.mCommonSectionTray.mSectionUnitMgr;
			mSectionMgr.mCommonSectionTray.mSectionUnitMgr.AddSpriteUnit(objUnit);
			mSectionMgr.mCommonMgr.SetObjToFollow(objUnit.mRoot);

			Stamp_BulletDataAll bossBulletData = objParam.GetComponent<Stamp_BulletDataAll>();
			objUnit.mBossBulletData = bossBulletData;

			objUnit.CreateEnd();
		}
		return objUnit;
	}

	//创建公共物体
	public GameObject CreateCommonObjects(eCommonObjs _eCommon,Vector2 _pos, bool _isFollowCommon = false)
	{
		// Spawns a copy of a common prefab as a plain GameObject with no SpriteUnit; only x and y
		// are taken from _pos, so the prefab's own z is kept. When _isFollowCommon is set the copy
		// is passed to SetObjToFollow before it is placed.
		GameObject common = mGlobalRes.GetCommonObj(_eCommon);
		GameObject objParam = GameObject.Instantiate(common);

		if(_isFollowCommon)
			mSectionMgr.mCommonMgr.SetObjToFollow(objParam);

		Vector3 setpos = objParam.transform.position;
		setpos.x = _pos.x;
		setpos.y = _pos.y;
		objParam.transform.position = setpos;
		return objParam;
	}

	//创造物体基于相应SpriteStamp的SpriteUnit
	public SpriteUnit CreateCommonObjectsForUnit(SpriteUnit _unit, eCommonObjs _eCommon,Vector2 _pos, bool _isFollowCommon = false)
	{
		// Like CreateSubObjects, but the prefab comes from the common resources and _unit may be
		// null: a null _unit puts the result in the common section tray, otherwise it joins
		// _unit's tray.
		GameObject common = mGlobalRes.GetCommonObj(_eCommon);
		SpriteStampBase objBase = common.GetComponent<SpriteStampBase>();
		SpriteUnit objUnit = null;

		// Without a SpriteStampBase the object cannot be dispatched by type, so nothing is
		// spawned.
		if(objBase == null)
		{
			Debug.LogError("物体："+ common.name +" 中物体没有标签SpriteStampBase");
			return null;
		}
		// Bullets go through the bullet builders because CreateSpriteUnit has no case for them and
		// would return null.
		if(objBase.mBaseType == eEditorSpriteType.Bullet)
		{
			// With no owner the bullet is made in the common section with a zero direction and no
			// override, so its movement comes from its own move type.
			if(_unit == null)
				objUnit = CreateBulletSide(common,false,Vector3.zero);
			else
				objUnit = CreateBullet(common,_unit,false,_pos,false,Vector3.zero);

		}else{
			// Non-bullets are instantiated first, since the Generate* builders wrap the object
			// they are given rather than copying it.
			GameObject objParam = GameObject.Instantiate(common);
			SpriteStampBase sampBase = objParam.GetComponent<SpriteStampBase>();
			objUnit = CreateSpriteUnit(sampBase);
			if(objUnit != null)
			{

				if(_unit == null)
				{
					objUnit.mSectionUnitTray = mSectionMgr.mCommonSectionTray.mSectionUnitMgr;
					mSectionMgr.mCommonSectionTray.mSectionUnitMgr.AddSpriteUnit(objUnit);

					if(_isFollowCommon)
						mSectionMgr.mCommonMgr.SetObjToFollow(objUnit.mRoot);

				}else{
					objUnit.mSectionUnitTray = _unit.mSectionUnitTray;
					_unit.mSectionUnitTray.AddSpriteUnit(objUnit);

					// Puts the new object under the owner section's root so it sits with the rest
					// of that section's objects.
					ToolsEx.SetGameObjectParent(objUnit.mRoot,objUnit.mSectionUnitTray.mSectionTray.mSectionRootStamp.gameObject.transform);
				}
			}else
			{

				Debug.LogError("配置段错误:CreateSubObjects" + objBase.name);
			}
		}


		// Position is applied after building, replacing the x and y the bullet builders set while
		// keeping their z; then CreateEnd and the appear effect run in that order.
		if(objUnit != null)
		{
			Vector3 setpos = objUnit.mRoot.transform.position;
			setpos.x = _pos.x;
			setpos.y = _pos.y;
			objUnit.mRoot.transform.position = setpos;

			objUnit.CreateEnd();

			PlayApearEffect(objUnit);
		}

		return objUnit;
	}

	//创造物体基于相应SpriteStamp的SpriteUnit
	public SpriteUnit CreateSubObjects(Vector2 _pos, GameObject _objs, SpriteUnit _unit)
	{
		// Spawns _objs as a child object of _unit's section: bullets via CreateBullet at _pos,
		// anything else as an instantiated unit added to _unit's tray and parented under that
		// section's root. _unit is dereferenced on both paths, so it must not be null here.
		SpriteStampBase objBase = _objs.GetComponent<SpriteStampBase>();
		SpriteUnit objUnit = null;

		if(objBase == null)
		{
			Debug.LogError("物体："+ _objs.name +" 中物体没有标签SpriteStampBase");
			return null;
		}
		if(objBase.mBaseType == eEditorSpriteType.Bullet)
		{
			objUnit = CreateBullet(_objs,_unit,false,_pos,false,Vector3.zero);

		}else{
			GameObject objParam = GameObject.Instantiate(_objs);
			SpriteStampBase sampBase = objParam.GetComponent<SpriteStampBase>();
			objUnit = CreateSpriteUnit(sampBase);

			if(objUnit != null)
			{
				objUnit.mSectionUnitTray = _unit.mSectionUnitTray;
				_unit.mSectionUnitTray.AddSpriteUnit(objUnit);

				ToolsEx.SetGameObjectParent(objUnit.mRoot,objUnit.mSectionUnitTray.mSectionTray.mSectionRootStamp.gameObject.transform);
			}else
			{
				Debug.LogError("配置段错误:CreateSubObjects" + objBase.name);
			}
		}


		// Same finishing order as CreateCommonObjectsForUnit: set x and y, CreateEnd, then the
		// appear effect, which reads the new position.
		if(objUnit != null)
		{
			Vector3 setpos = objUnit.mRoot.transform.position;
			setpos.x = _pos.x;
			setpos.y = _pos.y;
			objUnit.mRoot.transform.position = setpos;

			objUnit.CreateEnd();

			PlayApearEffect(objUnit);
		}

		return objUnit;
	}

	//创造子弹,用传入的数据初始化
	public SpriteUnit CreateBulletSuper(SBS_BulletData _shooterdata, Vector3 _pos,bool _isOverride,Vector3 _dir)
	{
		// Builds a bullet from shooter data in the common section; _isOverride and _dir are passed
		// on to pick the movement in SetUpBulletElement. Missing data or a missing target prefab
		// logs an error and returns null.
		if(_shooterdata == null)
		{
			Debug.LogError("子弹的数据为空");
			return null;
		}

		if(_shooterdata.mTarget == null)
		{
			Debug.LogError("子弹的数据上的资源为空");
			return null;
		}

		SpriteUnit bullet = CreateBulletSide(_shooterdata.mTarget,_isOverride,_dir);
		// CreateBulletSide keeps the prefab's x and y and only sets z, so the requested x and y
		// are applied here.
		GraphTools.Set2DPos(bullet.mRoot, _pos.x, _pos.y);
		bullet.CreateEnd();
		PlayApearEffect(bullet);
		bullet.mRoot.SetActive(true);

		return bullet;
	}

	//用物体创造子弹
	public SpriteUnit CreateBulletFromBullet(SpriteUnit _shooter,GameObject _copy, Vector3 _pos,Vector3 _dir)
	{
		// Copies _copy as a bullet in _shooter's section at _pos with the override flag on, so
		// _dir sets the travel direction.
		SpriteUnit bullet = CreateBullet(_copy,_shooter,false,_pos,true,_dir);
		bullet.CreateEnd();
		PlayApearEffect(bullet);
		bullet.mRoot.SetActive(true);

		return bullet;
	}

	//创造子弹
	//_pos 是子弹跟随位置还是射击的自身位置
	public SpriteUnit CreateBulletFromShooter(SpriteUnit _unit,SBS_Shooter _shooterdata, Vector3 _pos)
	{
		// Spawns the shooter's attack prefab as a bullet in _unit's section, asking CreateBullet
		// to start at the unit's atkpos child when it has one and at _pos otherwise.
		if(_shooterdata == null)
		{
			Debug.LogError("子弹的数据为空");
			return null;
		}

		if(_shooterdata.mShootAtk == null)
		{
			Debug.LogError("子弹的数据上的资源为空");
			return null;
		}

		SpriteUnit bullet = CreateBullet(_shooterdata.mShootAtk,_unit,true,_pos,false,Vector3.zero);

		bullet.CreateEnd();
		PlayApearEffect(bullet);
		bullet.mRoot.SetActive(true);


		return bullet;
	}

	//播放原始特效
	protected SpriteUnit CreateBulletSide(GameObject _Orgroot,bool _isoverride,Vector3 _dir)
	{
		// Builds a bullet with no owning unit: the copy is parented under the common section root
		// and added to the common tray.
		SectionTray sectioncommon = mSectionMgr.mCommonSectionTray;

		GameObject bulletobj = GameObject.Instantiate(_Orgroot);

		// SpriteUnit wraps the copy before the stamp is linked; afterwards the stamp and the unit
		// point at each other.
		SpriteUnit unit = new SpriteUnit(eSpriteType.Bullet);
		unit.Create(bulletobj);

		ToolsEx.SetGameObjectParent(bulletobj,sectioncommon.mSectionRootStamp.transform);

		SStamp_Bullet BulletSpriteBase = bulletobj.GetComponent<SStamp_Bullet>();
		BulletSpriteBase.mOwner = unit;
		unit.mSpriteStamp = BulletSpriteBase;

		unit.mSectionUnitTray = sectioncommon.mSectionUnitMgr;
		unit.mTriggerActive = true;

		Vector3 setpos = bulletobj.transform.position;
		// Bullets sit at z 410, unlike the z 400 the Generate* builders give units; x and y stay
		// as the prefab's.
		setpos.z = 410;
		bulletobj.transform.position = setpos;

		// Handlers are attached before the unit joins the tray.
		SetUpBulletElement(unit,BulletSpriteBase,_isoverride,_dir);

		sectioncommon.mSectionUnitMgr.AddSpriteUnit(unit);

		unit.mRoot.SetActive(true);

		return unit;

	}

	//播放特效
	//_isOverride 是否覆盖掉射击方向
	//_needAtkpos 是否要射击位置
	//_posin		传入的坐标
	//_isoverrider	是否覆盖掉
	//_dir			传入的方向
	protected SpriteUnit CreateBullet(GameObject _Orgroot,SpriteUnit _unit,bool _needAtkpos, Vector3 _posin,bool _isoverrider, Vector3 _dir)
	{
		// Builds a bullet in the same section as _unit, placed according to _needAtkpos and
		// _posin, with its movement chosen from _isoverrider and _dir.
		SectionTray sectiondata = _unit.mSectionUnitTray.mSectionTray;

		GameObject bulletobj = GameObject.Instantiate(_Orgroot);

		SpriteUnit unit = new SpriteUnit(eSpriteType.Bullet);
		unit.Create(bulletobj);

		ToolsEx.SetGameObjectParent(bulletobj,sectiondata.mSectionRootStamp.transform);

		SStamp_Bullet BulletSpriteBase = bulletobj.GetComponent<SStamp_Bullet>();
		BulletSpriteBase.mOwner = unit;
		unit.mSpriteStamp = BulletSpriteBase;

		unit.mSectionUnitTray = _unit.mSectionUnitTray;
		unit.mTriggerActive = true;

		if(_needAtkpos)
		{
			// Looks for a child named atkpos under the shooter; its world x and y become the
			// bullet's start, with z forced to 410.
			Transform atktra = ToolsEx.FindScriptInChild<Transform>(_unit.mRoot,"atkpos");
			if(atktra != null)
			{

				GameObject parnet = atktra.gameObject;
				Vector3 setpos = parnet.transform.position;
				setpos.z = 410;
				bulletobj.transform.position = setpos;
			}else
			{
				// No atkpos child: fall back to the given position.
				Vector3 setpos = _posin;
				setpos.z = 410;
				unit.mRoot.transform.position = setpos;
			}
		}else
		{
			Vector3 setpos = _posin;
			setpos.z = 410;
			bulletobj.transform.position = setpos;
		}

		// HangRoot bullets are reparented under the shooter's root after placement, so they move
		// with the shooter.
		if(BulletSpriteBase.mMoveType == BulletMoveType.HangRoot)
		{
			ToolsEx.SetGameObjectParent(bulletobj,_unit.mRoot.transform);
		}

		SetUpBulletElement(unit,BulletSpriteBase,_isoverrider,_dir);
		_unit.mSectionUnitTray.AddSpriteUnit(unit);

		_unit.mRoot.SetActive(true);

		return unit;
	}

	/// <summary>
	/// Attaches the bullet's behaviour: a life-time handler always, a damage handler unless the
	/// harm type is NoHarm, and at most one mover chosen by move type and the override flag.
	/// </summary>
	protected void SetUpBulletElement(SpriteUnit _spriteunit,SStamp_Bullet _bullect,bool _isOverride,Vector3 _dir)
	{
		//添加生命周期
		EH_BulletLife bulletlife = new EH_BulletLife();
		bulletlife.mBulletLife = _bullect.mLifeTime;
		bulletlife.mBulletStamp = _bullect;
		_spriteunit.AddSpriteHandler(bulletlife,true);
		//添加伤害
		if(_bullect.mHarmType != BulletHarmType.NoHarm)
		{
			EH_Bullet_Atks bulletatks = new EH_Bullet_Atks();
			bulletatks.mBulletStamp = _bullect;
			_spriteunit.AddSpriteHandler(bulletatks,false);
		}

		//添加移动
		EH_2DMoveBase MovePerfab = null;
		// Without override the stamp's move type decides; RightRise, Rise and SinCurve add no
		// mover, leaving MovePerfab null.
		if(_isOverride == false)
		{
			switch(_bullect.mMoveType)
			{

			case BulletMoveType.Straight:
			{
				// Straight bullets use the player-straight mover rather than a fixed direction.
				EH_2DMoveToPlayer mover = new EH_2DMoveToPlayer();
				MovePerfab = mover;

				mover.mMoveType = eUnitMoveType.Player_Straight;
				mover.mIsFace = false;
				mover.mStartFace = true;
				mover.mSpeed = _bullect.mSpeed;
				mover.Init(_spriteunit);
				_spriteunit.AddMoveHandler(mover);
				break;
			}
			case BulletMoveType.LeftStraight:
			{
				// LeftStraight always travels along Vector3.left, whatever _dir is.
				EH_2DMoveStraight mover = new EH_2DMoveStraight();
				MovePerfab = mover;

				mover.mMoveType = eUnitMoveType.Straight;
				mover.mIsFace = false;
				mover.mSpeed = _bullect.mSpeed;
				mover.mDirect = Vector3.left;
				mover.mStartFace = true;
				mover.Init(_spriteunit);
				_spriteunit.AddMoveHandler(mover);
				break;
			}
			case BulletMoveType.RightRise:
			{
				break;
			}
			case BulletMoveType.Rise:
			{
				break;
			}
			case BulletMoveType.SinCurve:
			{
				break;
			}
			case BulletMoveType.TraceHead:
			{
				// TraceHead uses _dir as its starting direction and turns at the stamp's rotate
				// speed; it faces its heading only when mRotate is set.
				EH_2DMoveTraceHead mover = new EH_2DMoveTraceHead();
				MovePerfab = mover;

				mover.mMoveType = eUnitMoveType.Straight;
				mover.mIsFace = _bullect.mRotate;
				mover.mSpeed = _bullect.mSpeed;
				mover.mRotateSpeed = _bullect.mRotateSpeed;
				mover.mDirect = _dir;
				mover.Init(_spriteunit);
				_spriteunit.AddMoveHandler(mover);
				break;
			}
			}
		}else
		{
			// With override, a TraceHead bullet still homes but starts along _dir; every other
			// move type becomes a straight mover along _dir.
			if(_bullect.mMoveType == BulletMoveType.TraceHead)
			{
				EH_2DMoveTraceHead mover = new EH_2DMoveTraceHead();
				MovePerfab = mover;

				mover.mMoveType = eUnitMoveType.Straight;
				mover.mIsFace = _bullect.mRotate;
				mover.mSpeed = _bullect.mSpeed;
				mover.mDirect = _dir;
				mover.mRotateSpeed = _bullect.mRotateSpeed;
				mover.Init(_spriteunit);
				_spriteunit.AddMoveHandler(mover);
			}else
			{
				EH_2DMoveStraight mover = new EH_2DMoveStraight();
				MovePerfab = mover;

				mover.mMoveType = eUnitMoveType.Straight;
				mover.mIsFace = _bullect.mRotate;
				mover.mSpeed = _bullect.mSpeed;
				mover.mDirect = _dir;
				mover.mStartFace = true;
				mover.Init(_spriteunit);
				_spriteunit.AddMoveHandler(mover);
			}
		}

		//添加变速
		if(_bullect.mSpeedType != eBulletSpeedType.NoSpeedUp && MovePerfab != null)
		{
			// Speed changes need a mover, so bullets without one ignore their speed type; the
			// override flag is copied onto the mover only in this case.
			MovePerfab.mIsOverrideRotate = _isOverride;
			MovePerfab.SetChangeSpeed(_bullect.mSpeedType);
		}

	}

	//播放特效
	protected void PlayApearEffect(SpriteUnit _unit)
	{
		// Returns without an effect when the unit has no stamp or the stamp has no config prefab.
		if(_unit.mSpriteStamp == null)
			return;

		GameObject prefab = _unit.mSpriteStamp.mConfigPrefabe;
		if(prefab != null)
		{

			Vector3 pos = _unit.mRoot.transform.position;
			// The effect starts at the unit's current position, so callers set the position before
			// calling this; it then takes the unit root's local rotation.
			GameObject appearefect = mGlobalData.mEftFactory.PlayEffectByConfig(_unit.mSpriteStamp,pos,eEffectType.Unit_Appear,false);
			if(appearefect != null)
			{
				appearefect.transform.localRotation = _unit.mRoot.transform.localRotation;
			}
		}
	}

	/// <summary>
	/// Reduces every group in the section, and the side group if present, to one generator each.
	/// </summary>
	protected void FilterTheGroup(SectionTray _section)
	{
		List<GroupTray> grouplist = _section.mGroupList;
		for(int i = 0; i < grouplist.Count; i++)
		{
			FilterTheGenerate(grouplist[i]);
		}
		if(_section.mSideGroup != null)
			FilterTheGenerate(_section.mSideGroup);
	}

	//过滤生成器，随机出能用的生成器
	protected void FilterTheGenerate(GroupTray _gourptry)
	{
		// Keeps exactly one generator of a group and destroys the rest. An empty list is left as
		// is, so mActiveGenerate is not set by this call.
		List<GenerateTray> genList = _gourptry.mGenerateList;

		if(genList.Count <= 0)
			return;

		int currentDiff = mSectionMgr.mLevelDataMgr.runDifficult;
		// The run difficulty is mapped to a generator level; with the level editor open, a manual
		// difficulty of 1 to 3 replaces it.
		int needdiff = CountDatabase.GetGeneralLevelByDiff(currentDiff);

		if(mGlobalData.mManualData.mOpenLevelEditor && mGlobalData.mManualData.mDifficult > 0 && mGlobalData.mManualData.mDifficult < 4)
			needdiff = mGlobalData.mManualData.mDifficult;

		// Defaults to the first generator and takes the last one whose difficulty matches.
		// Example: difficulties [1, 2, 2] with needdiff 2 pick the third entry; with needdiff 3
		// none match and the first is kept.
		GenerateTray got = genList[0];
		for(int i = 0; i < genList.Count; i++)
		{

			if(needdiff == genList[i].mGenerateStamp.mDifficulty)
			{
				got = genList[i];
			}

		}
		// The chosen one is removed before the loop so DestoryFirst runs only on the others; the
		// list then holds just the chosen generator, which becomes active and has GenerateInfo
		// called.
		genList.Remove(got);
		for(int i = 0; i < genList.Count; i++)
		{
			genList[i].DestoryFirst();
		}
		genList.Clear();

		genList.Add(got);

		_gourptry.mGenerateList = genList;
		_gourptry.mActiveGenerate = got;
		_gourptry.mActiveGenerate.GenerateInfo();
	}

	/// <summary>
	/// Builds side-group units from the side group's active generator, when the section has a side
	/// group.
	/// </summary>
	protected void SetUpSideGroup(SectionTray _TargetSection)
	{
		if(_TargetSection.mSideGroup != null)
		{
			GenerateTray side = _TargetSection.mSideGroup.mActiveGenerate;
			SetUpSideGenerate(_TargetSection,side);
		}

	}

	/// <summary>
	/// Activates the section root, builds the fixed generator's units, then each group's active
	/// generator in list order, and finally asks the tray to finish creation of everything added.
	/// </summary>
	protected void SetUpGroup(SectionTray _section, SectionUnitTray _unittray)
	{
		_section.mSectionRootStamp.gameObject.SetActive(true);
		SetUpGenerate(_section.mFiexdGenerate,_unittray);

		List<GroupTray> grouplist = _section.mGroupList;
		for(int i = 0; i < grouplist.Count; i++)
		{
			GenerateTray generate = grouplist[i].mActiveGenerate;
			// A group whose generator list was empty had no active generator set by filtering; it
			// is logged and skipped.
			if(generate == null)
			{
				Debug.LogError( "段:" + _unittray.mSectionTray.mSectionRootStamp.gameObject.name +
								" 组:" +grouplist[i].mGroupRootStamp.gameObject.name + "选不出有用的生成器");
				continue;
			}
			SetUpGenerate(generate,_unittray);
		}

		_unittray.CreateEndToInitAgain();

	}

	//副生成器的创建
	protected void SetUpSideGenerate(SectionTray _section,GenerateTray _generate)
	{
		// Side units join the common section tray, are parented under its side layer and finish
		// creation one by one, rather than through the section's own tray.
		List<SpriteStampBase> spriteList = _generate.mSpriteList;
		for(int i = 0; i < spriteList.Count; i++)
		{
			SpriteStampBase singleSpriteBase = spriteList[i];
			SpriteUnit unit = CreateSpriteUnit(spriteList[i]);
			if(unit != null)
			{
				SectionTray secitonTray = mSectionMgr.mCommonSectionTray;

				unit.mSectionUnitTray = secitonTray.mSectionUnitMgr;
				secitonTray.mSectionUnitMgr.AddSpriteUnit(unit);

				unit.mRoot.transform.parent = secitonTray.mSideLayer.transform;
				unit.CreateEnd();
			}
		}
	}

	//普通生成器的创建
	protected void SetUpGenerate(GenerateTray _generate,SectionUnitTray _unittray)
	{
		List<SpriteStampBase> spriteList = _generate.mSpriteList;

		// Challenge triggers are held back here so that only one of them is built.
		List<SStamp_Trigger> ChallengeTrigger = new List<SStamp_Trigger>();

		//生成单位
		for(int i = 0; i < spriteList.Count;i++)
		{
			SpriteStampBase singleSpriteBase = spriteList[i];

			// Triggers whose result is Challenge are collected; every other stamp is built right
			// away and added to the tray.
			if(singleSpriteBase.mBaseType == eEditorSpriteType.Trigger)
			{
				SStamp_Trigger trigger = singleSpriteBase as SStamp_Trigger;
				if(trigger.mTriggerResult == eEditorTriggerResult.Challenge)
				{
					ChallengeTrigger.Add(trigger);
					continue;
				}
			}

			SpriteUnit unit = CreateSpriteUnit(spriteList[i]);
			if(unit != null)
			{
				unit.mSectionUnitTray = _unittray;
				_unittray.AddSpriteUnit(unit);
			}else
			{
				Debug.LogError("配置段错误:" + _unittray.mSectionTray.mSectionRootStamp.gameObject.name );
			}
		}

		//挑战选一个
		if(ChallengeTrigger.Count > 0)
		{
			// Picks one challenge at random from 0 to Count - 1; with the level editor open, a
			// manual challenge n above 0 forces index n - 1. Example: three challenges and manual
			// value 2 keep the second. A manual value above the count matches no index, so every
			// challenge is destroyed.
			int rnd =  UnityEngine.Random.Range(0,ChallengeTrigger.Count);
			if(mGlobalData.mManualData.mOpenLevelEditor && mGlobalData.mManualData.mChallenge > 0)
				rnd = mGlobalData.mManualData.mChallenge - 1;

			for(int i = 0; i < ChallengeTrigger.Count; i++)
			{
				SStamp_Trigger trigger = ChallengeTrigger[i];
				if(rnd == i)
				{
					//生成选中的挑战
					SpriteUnit unit = CreateSpriteUnit(trigger);
					if(unit != null)
					{
						unit.mSectionUnitTray = _unittray;
						_unittray.AddSpriteUnit(unit);
					}else
					{
						Debug.LogError("挑战配置段错误:" + _unittray.mSectionTray.mSectionRootStamp.gameObject.name );
					}

					continue;
				}

				// Unchosen challenge objects are deactivated and destroyed.
				trigger.gameObject.SetActive(false);
				GameObject.Destroy(trigger.gameObject);

			}
		}


	}

	//统一的物体创建接口
	//使用parent节点配置
	protected SpriteUnit CreateSpriteUnit(SpriteStampBase _base)
	{

		// Central builder: picks a Generate* method by base type, links the stamp and unit both
		// ways, and for non-triggers adds config and behaviour. Types without a case, such as
		// Bullet, and builders that return null both log an error and return null.
		SpriteUnit unit = null;
		switch(_base.mBaseType)
		{
		case eEditorSpriteType.Reward_Crystal:
		{
			unit = GenerateRewardCrystal(_base);
			break;
		}
		case eEditorSpriteType.Reward_Obstacle:
		{
			unit = GenerateRewardObstacle(_base);
			break;
		}
		case eEditorSpriteType.Reward_Special:
		{
			unit = GenerateRewardSpecial(_base);
			break;
		}
		case eEditorSpriteType.Enemy:
		{
			unit = GenerateEnemy(_base);
			break;
		}

		case eEditorSpriteType.Trap:
		{
			unit = GenerateTrap(_base);
			break;
		}
		case eEditorSpriteType.Boss:
		{
			unit = GenerateBoss(_base);
			break;
		}
		case eEditorSpriteType.Generate:
		{
			unit = GenerateGenerater(_base);
			break;
		}
		case eEditorSpriteType.Trigger:
		{
			unit = GenerateTrigger(_base);
			break;
		}
		case eEditorSpriteType.Item:
		{
			unit = GenerateItems(_base);
			break;
		}
		}

		if(unit == null)
		{
			Debug.LogError("精灵类型找不到：" + _base.mBaseType + " Name:" + _base.name);
			return null;
		}

		_base.mOwner = unit;
		unit.mSpriteStamp = _base;

		//如果不是触发器，再进行创建 行为 与 配置
		if(_base.mBaseType != eEditorSpriteType.Trigger)
		{
			CreateConfig(_base,unit);
			// CreateBehavior logs and returns when the config prefab or its ActionStamp is
			// missing, so such units are still returned without states.
			CreateBehavior(_base,unit);
		}

		return unit;
	}

	//创建水晶
	protected SpriteUnit GenerateRewardCrystal(SpriteStampBase _base)
	{
		// Wraps the stamp's own GameObject without copying it; the cast only checks that the stamp
		// is an SStamp_Reward.
		SStamp_Reward stamp = 	_base as SStamp_Reward;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateRewardCrystal");	return null;
		}


		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Reward_Crystal);
		mUnit.Create(_base.gameObject);

		return mUnit;
	}

	//创建障碍
	protected SpriteUnit GenerateRewardObstacle(SpriteStampBase _base)
	{

		SStamp_RewardObstacle stamp = 	_base as SStamp_RewardObstacle;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateRewardObstacle");	return null;
		}

		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Reward_Obstacle);
		mUnit.Create(_base.gameObject);

		// A movement handler is added only when the stamp's normal-move block is switched on.
		if(stamp.mNormalMove.mIsTurn)
			CreateNormalMove(stamp.mNormalMove,mUnit);

		return mUnit;

	}

	//创建特殊奖励
	protected SpriteUnit GenerateRewardSpecial(SpriteStampBase _base)
	{
		SStamp_RewardSpecial stamp = 	_base as SStamp_RewardSpecial;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateRewardSpecial");
			return null;
		}

		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Reward_Special);
		mUnit.Create(_base.gameObject);

		// Shooter data is stored only when switched on; each listed special sub type then gets its
		// own handler, and unlisted sub types get none.
		if(stamp.mShooter.mIsTurn)
			CreateShooter(stamp.mShooter,mUnit);

		switch(stamp.mSubType)
		{
		case RewardSpecialSubType.SoreheadFlower://瘤花
		{
			EH_SP_SoreheadFlower bullet = new EH_SP_SoreheadFlower();
			mUnit.AddSpriteHandler(bullet,false);
			break;
		}
		case RewardSpecialSubType.CrystalFlower:
		{
			EH_SP_CrystalFlower flower = new EH_SP_CrystalFlower();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		case RewardSpecialSubType.CactusFlower:
		{
			EH_SP_CactusFlower flower = new EH_SP_CactusFlower();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		case RewardSpecialSubType.SmashFlower:
		{
			EH_SP_SmashFlower flower = new EH_SP_SmashFlower();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		case RewardSpecialSubType.BoomFlower:
		{
			EH_SP_BoomFlower flower = new EH_SP_BoomFlower();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		case RewardSpecialSubType.EatLightFlower:
		{
			EH_SP_EatLight flower = new EH_SP_EatLight();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		case RewardSpecialSubType.FrezeCrystalFlower:
		{
			EH_SP_FrezeCrystal flower = new EH_SP_FrezeCrystal();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		case RewardSpecialSubType.GrowTreeFlower:
		{
			EH_SP_GrowflowerFlower flower = new EH_SP_GrowflowerFlower();
			mUnit.AddSpriteHandler(flower,false);
			break;
		}
		}

		return mUnit;
	}

	//创建敌人
	protected SpriteUnit GenerateEnemy(SpriteStampBase _base)
	{
		SStamp_Enemy stamp = 	_base as SStamp_Enemy;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateEnemy");
			return null;
		}

		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Enemy);
		mUnit.Create(_base.gameObject);

		Vector3 truePos = _base.gameObject.transform.position;
		// Enemies are moved to z 400 unless the stamp asks to keep its own z.
		if(_base.mUseDefultZPos == false)
			truePos.z = 400.0f;
		_base.gameObject.transform.position = truePos;

		if(stamp.mNormalMove.mIsTurn)
			CreateNormalMove(stamp.mNormalMove,mUnit);

		// With a trigger block the unit gets a trigger handler; without one it is marked
		// trigger-active at once.
		if(stamp.mTrgger.mIsTurn)
			CreateTigger(stamp.mTrgger,mUnit);
		else
			 mUnit.mTriggerActive = true;

		if(stamp.mShooter.mIsTurn)
			CreateShooter(stamp.mShooter,mUnit);

		return mUnit;
	}

	//创建障碍
	protected SpriteUnit GenerateTrap(SpriteStampBase _base)
	{
		SStamp_Trap stamp = 	_base as SStamp_Trap;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateTrap");	return null;
		}

		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Trap);
		mUnit.Create(_base.gameObject);

		if(stamp.mNormalMove.mIsTurn)
			CreateNormalMove(stamp.mNormalMove,mUnit);

		if(stamp.mTrgger.mIsTurn)
			CreateTigger(stamp.mTrgger,mUnit);
		else
			 mUnit.mTriggerActive = true;

		if(stamp.mShooter.mIsTurn)
			CreateShooter(stamp.mShooter,mUnit);

		// Each listed trap sub type adds one handler; the grow-tree handler is also given the trap
		// stamp.
		switch(stamp.mSubType)
		{
		case eSubTrapType.GrownTree:
		{
			EH_Trap_GrowTree growtree = new EH_Trap_GrowTree();
			growtree.mStampTrap = stamp;
			mUnit.AddSpriteHandler(growtree,true);
			break;
		}
		case eSubTrapType.MagnetJellyfish:
		{
			EH_Trap_MagnetJellyfish magnetFish = new EH_Trap_MagnetJellyfish();
			mUnit.AddSpriteHandler(magnetFish,true);
			break;
		}
		case eSubTrapType.FireTrap:
		{
			EH_Trap_FireMove fireMove = new EH_Trap_FireMove();
			mUnit.AddSpriteHandler(fireMove,true);
			break;
		}
		case eSubTrapType.IceGlandTrap:
		{
			EH_Trap_IceGland iceGland = new EH_Trap_IceGland();
			mUnit.AddSpriteHandler(iceGland,true);
			break;
		}
		case eSubTrapType.SpitBalloon:
		{
			EH_Trap_SpitBalloon spitBlloon = new EH_Trap_SpitBalloon();
			mUnit.AddSpriteHandler(spitBlloon,true);
			break;
		}
		case eSubTrapType.BoomFlower:
		{
			EH_Trap_BoomFlower boomFlower = new EH_Trap_BoomFlower();
			mUnit.AddSpriteHandler(boomFlower,true);
			break;
		}
		case eSubTrapType.IceThorn:
		{
			EH_Trap_IceThorn iceThorn = new EH_Trap_IceThorn();
			mUnit.AddSpriteHandler(iceThorn,true);
			break;
		}
		}

		return mUnit;

	}

	//创建Boss
	protected SpriteUnit GenerateBoss(SpriteStampBase _base)
	{

		// Bosses need no particular stamp subclass and get no handlers here; their states come
		// afterwards from CreateBehavior.
		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Boss);
		mUnit.Create(_base.gameObject);

		return mUnit;
	}

	//创建生成器
	protected SpriteUnit GenerateGenerater(SpriteStampBase _base)
	{

		SStamp_Generate stamp = 	_base as SStamp_Generate;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateGenerater " + _base.name);	return null;
		}

		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Generate);
		mUnit.Create(_base.gameObject);

		Vector3 truePos = _base.gameObject.transform.position;
		truePos.z = 400.0f;
		_base.gameObject.transform.position = truePos;

		// The generate handler receives the come time, come count and sub-object prefabs; with no
		// sub-objects only an error is logged and the unit is still returned.
		if(stamp.mSubObjects.Length > 0)
		{
			EH_GenerateHandler generatehandle = new EH_GenerateHandler();
			generatehandle.Init(stamp.mComeTime,stamp.mComeCount,stamp.mSubObjects);
			mUnit.AddSpriteHandler(generatehandle,true);
		}else
		{
			Debug.LogError("生成器没有预制体:" + _base.name);
		}

		if(stamp.mTrgger.mIsTurn)
			CreateTigger(stamp.mTrgger,mUnit);
		else
			 mUnit.mTriggerActive = true;


		return mUnit;
	}

	//创建道具
	protected SpriteUnit GenerateItems(SpriteStampBase _base)
	{

		SStamp_Item stamp = 	_base as SStamp_Item;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateItems " + _base.name);	return null;
		}

		SpriteUnit mUnit = new SpriteUnit(eSpriteType.Item);
		mUnit.Create(_base.gameObject);

		Vector3 truePos = _base.gameObject.transform.position;
		truePos.z = 400.0f;
		_base.gameObject.transform.position = truePos;

		// Each item sub type gets its handler; EndBox also gets a boss mover with the default move
		// type at speed 500.
		switch(stamp.mSubType)
		{
		case ItemSubType.SpeedUp:
		{
			EH_Item_SpeedUp botte = new EH_Item_SpeedUp();
			mUnit.AddSpriteHandler(botte,false);
			break;
		}
		case ItemSubType.Enenger:
		{
			EH_Item_Energy botte = new EH_Item_Energy();
			mUnit.AddSpriteHandler(botte,false);
			break;
		}
		case ItemSubType.BOSSAtk:
		{
			EH_Item_BossAtk botte = new EH_Item_BossAtk();
			mUnit.AddSpriteHandler(botte,false);
			break;
		}
		case ItemSubType.EndBox:
		{
			EH_Item_EndBox endbox = new EH_Item_EndBox();
			mUnit.AddSpriteHandler(endbox,true);
			EH_2DBossMove mover = new EH_2DBossMove();
			mover.mMoveType = eUnitMoveType.Defult;
			mover.mSpeed = 500.0f;
			mover.Init(mUnit);
			mUnit.AddMoveHandler(mover);
			break;
		}
		}

		return mUnit;
	}

		//创建触发器
	protected SpriteUnit GenerateTrigger(SpriteStampBase _base)
	{
		SStamp_Trigger stamp = 	_base as SStamp_Trigger;
		if(stamp == null)
		{
			Debug.LogError("配置脚本读取失败：GenerateTrigger");	return null;
		}

		// The trigger result sets the unit type: Spline, Item and Challenge map to their own
		// types, and every other result stays Trigger.
		eSpriteType utype = eSpriteType.Trigger;
		float distZ = 400.0f;

		switch(stamp.mTriggerResult)
		{

		case eEditorTriggerResult.Spline:
			utype = eSpriteType.Spline;
			break;
		case eEditorTriggerResult.Item:
			utype = eSpriteType.Item;
			break;
		case eEditorTriggerResult.CreateReward:
			utype = eSpriteType.Trigger;
			break;
		case eEditorTriggerResult.CreateCrystalBug:
			utype = eSpriteType.Trigger;
			break;
		case eEditorTriggerResult.Challenge:
			utype = eSpriteType.Challenge;
			break;
		}

		SpriteUnit mUnit = new SpriteUnit(utype);
		mUnit.Create(_base.gameObject);


		if(stamp.mTrgger.mIsTurn)
			CreateTigger(stamp.mTrgger,mUnit);
		else
			mUnit.mTriggerActive = true;

		// Only Spline and Challenge results add a handler; the challenge handler is initialised
		// with the unit and the stamp's challenge data.
		switch(stamp.mTriggerResult)
		{
		case eEditorTriggerResult.Spline:
		{
			EH_SplineCore splineCore = new EH_SplineCore();
			mUnit.AddSpriteHandler(splineCore,true);
			break;
		}
		case eEditorTriggerResult.Item:
		{

			break;
		}
		case eEditorTriggerResult.CreateReward:
		{

			break;
		}
		case eEditorTriggerResult.CreateCrystalBug:
		{

			break;
		}
		case eEditorTriggerResult.Challenge:
		{
			EH_Challenge comsflower = new EH_Challenge();
			comsflower.Init(mUnit,stamp.mChallenge);
			mUnit.AddSpriteHandler(comsflower,true);
			break;
		}
		}

		// The trigger object is moved to z distZ, which is 400.
		Vector3 truePos = _base.gameObject.transform.position;
		truePos.z = distZ;
		_base.gameObject.transform.position = truePos;


		return mUnit;
	}

	protected void CreateNormalMove(SBS_NormalMove _move,SpriteUnit _unit)
	{
		// Adds one mover for the configured move type: both player move types share the to-player
		// mover, Defult adds a base mover with no settings, and types without a case add nothing.
		switch(_move.mType)
		{
		case eUnitMoveType.Player_Straight:
		case eUnitMoveType.Player_RandomPot:
		{
			EH_2DMoveToPlayer mover = new EH_2DMoveToPlayer();
			mover.mMoveType = _move.mType;
			mover.mIsFace = _move.mIsHeadFront;
			mover.mSpeed = _move.mSpeed;
			mover.mStartFace = _move.mIsStartFace;
			mover.Init(_unit);
			_unit.AddMoveHandler(mover);
			break;

		}
		case eUnitMoveType.Target_MoveByPoint:
		{
			EH_2DMoveByPoints mover = new EH_2DMoveByPoints();
			mover.mMoveType =_move.mType ;
			mover.mIsFace = _move.mIsHeadFront;
			mover.mSpeed = _move.mSpeed;
			mover.mEaseType = _move.mMoveType;
			mover.mIsLoop =_move.mIsPointLoop;
			mover.mIsRandomOrigin = _move.mIsRandomOrigin;
			// Points-based movers receive the stamp's point list along with easing, loop and
			// random-origin flags.
			mover.Init(_unit,_move.mPointList);
			_unit.AddMoveHandler(mover);
			break;
		}
		case eUnitMoveType.MoveBack:
		{
			EH_2DFiremothMove move = new EH_2DFiremothMove();

			move.mMoveType = _move.mType;
			move.mSpeed = _move.mSpeed;

			move.Init(_unit);
			_unit.AddMoveHandler(move);
			break;
		}
		case eUnitMoveType.BossMove:
		{
			EH_2DBossMove move = new EH_2DBossMove();

			move.mMoveType = _move.mType;
			move.mSpeed = _move.mSpeed;
			move.Init(_unit);
			_unit.AddMoveHandler(move);
			break;
		}
		case eUnitMoveType.SinMove:
		{
			// SinMove uses this mover with only the speed set.
			EH_2DCrystalBugMove mover = new EH_2DCrystalBugMove();
			mover.mSpeed = _move.mSpeed;
			mover.Init(_unit);
			_unit.AddMoveHandler(mover);
			break;

		}
		case eUnitMoveType.Defult:
		{
			EH_2DMoveBase mover = new EH_2DMoveBase();
			_unit.AddMoveHandler(mover);
			break;
		}
		}
	}

	protected void CreateTigger(SBS_SpriteActionTriggerStamp _move,SpriteUnit _unit)
	{

		// Adds a trigger handler initialised with the unit and its trigger stamp.
		EH_TriggerHandler trigger = new EH_TriggerHandler();
		trigger.Init(_unit,_move);
		_unit.AddSpriteHandler(trigger,true);
	}

	protected void CreateShooter(SBS_Shooter _Shoot,SpriteUnit _unit)
	{
		// Only stores the shooter settings on the unit; no handler is added.
		_unit.mShooterData = _Shoot;
	}

	protected void CreateConfig(SpriteStampBase _base,SpriteUnit _unit)
	{
		ConfigStamp configstam = _base.gameObject.GetComponent<ConfigStamp>();
		if(configstam != null)
		{
			;
		}




	}

		
	private void CreateBehavior(SpriteStampBase _base,SpriteUnit _unit)
	{
		// Reads the ActionStamp from the stamp's config prefab, not from the unit's object, and
		// fills the state machine's idle, attack and die states. A missing prefab or ActionStamp
		// leaves the states untouched.
		if(_base.mConfigPrefabe == null)
		{
			Debug.LogError("行为资源读取失败：资源配置为空Name:" + _base.name);
			return;
		}

		ActionStamp actionstamp = _base.mConfigPrefabe.GetComponent<ActionStamp>();
		if(actionstamp == null)
		{
			Debug.LogError("资源配置上，没有行为脚本Name:" + _base.name);
			return;

		}


		if(actionstamp.Idle != eConfigIdleType.NoIdle)
		{
			EState_CommonIdle idle = new EState_CommonIdle();
			idle.mSpriteUnit = _unit;
			idle.mType = actionstamp.Idle;

			// NoAnimation still installs an idle state, only with animation playback off.
			if(actionstamp.Idle == eConfigIdleType.NoAnimation)
			{
				idle.mIsPlayAnimation = false;
			}else
			{
				idle.mIsPlayAnimation = true;
			}

			_unit.mStateMachine.mIdle = idle;
		}

		if(actionstamp.Atk != eConfigAtkType.NoAtk)
		{

			switch(actionstamp.Atk)
			{

			case eConfigAtkType.JumpAtk:
			{
				EState_JumpAtk detail = new EState_JumpAtk();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.PlierAtk:
			{
				EState_Atk_Plier detail = new EState_Atk_Plier();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.FatBorn:
			{
				EState_Atk_FatBorn detail = new EState_Atk_FatBorn();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.SkullFlyAtk:
			{
				EState_Atk_SkullFly detail = new EState_Atk_SkullFly();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.NincadaAtk:
			{
				EState_Atk_Nincada detail = new EState_Atk_Nincada();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.Spider:
			{
				EState_Atk_Spider detail = new EState_Atk_Spider();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.Dorado:
			{
				EState_Atk_Dorado detail = new EState_Atk_Dorado();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.ThunderHeadAtk:
			{
				EState_Boss_ThunderHead detail = new EState_Boss_ThunderHead();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}

			case eConfigAtkType.HoneybeeAtk:
			{
				EState_Boss_HoneybeeAtk detail = new EState_Boss_HoneybeeAtk();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}

			case eConfigAtkType.HugeMouth:
			{
				EState_Boss_HugeMouth detail = new EState_Boss_HugeMouth();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			case eConfigAtkType.ShootSkull:
			{
				EState_Atk_ShootSkull detail = new EState_Atk_ShootSkull();
				detail.mSpriteUnit = _unit;
				_unit.mStateMachine.mAtk = detail;
				break;
			}
			default:
			{
				// Attack types without a dedicated state use the common attack state, which is
				// told the type.
				EState_CommonAtk CommonAtk = new EState_CommonAtk();
				CommonAtk.mSpriteUnit = _unit;
				CommonAtk.mAtkType = actionstamp.Atk;
				_unit.mStateMachine.mAtk = CommonAtk;
				break;
			}
			}

		}

		if(actionstamp.Die != eConfigDieType.NoDie)
		{

			switch(actionstamp.Die)
			{
			case eConfigDieType.Fix_JumpBug:
			{
				EState_JumpBugDie die = new EState_JumpBugDie();
				die.mSpriteUnit = _unit;
				_unit.mStateMachine.mDie = die;
				break;
			}
			case eConfigDieType.Jellyfish:
			{
				EState_Die_Jellyfish die = new EState_Die_Jellyfish();
				// These die states take the unit through mSelfSpriteUnit; the others use
				// mSpriteUnit.
				die.mSelfSpriteUnit = _unit;
				_unit.mStateMachine.mDie = die;
				break;
			}
			case eConfigDieType.RuneStone:
			{
				EState_Die_RuneStone die = new EState_Die_RuneStone();
				die.mSelfSpriteUnit = _unit;
				_unit.mStateMachine.mDie = die;
				break;
			}
			case eConfigDieType.ShootSkull:
			{
				EState_Die_ShootSkull die = new EState_Die_ShootSkull();
				die.mSelfSpriteUnit = _unit;
				_unit.mStateMachine.mDie = die;
				break;
			}

			case eConfigDieType.BOSSDie:
			{
				EState_Die_BossOne die = new EState_Die_BossOne();
				die.mSpriteUnit = _unit;
				_unit.mStateMachine.mDie = die;
				break;
			}
			default:
			{
				// Die types without a dedicated state fall back to the common die state with the
				// type stored.
				EState_CommonDie CommonDie = new EState_CommonDie();
				CommonDie.mSpriteUnit = _unit;
				CommonDie.mDieType = actionstamp.Die;
				_unit.mStateMachine.mDie = CommonDie;
				break;
			}

			}

		}
	}

	#endregion

}
