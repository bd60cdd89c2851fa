/*
 * End-of-level result screen. Init finds the child roots, builds five sub-panels that all share
 * one AnimationEventCall, and wraps the crystal and sun texts in tween trays. StartToShow picks a
 * panel by state, toggles the number row and force-sets the counters from the game's run data.
 * Event handlers then update those counters while the screen is up, and Update advances both
 * tweens every frame. Create runs Init before registering for events.
 */
using UnityEngine;

public class UI_Game_ResultEnd : UIEntity
{

	MHGlobalData						mGlobaldata;
	MHGame							mGame;
	MHUnit						mMhUnit;
	GLP_GeneralHandler 		mGeneral;

	protected GameObject		  	mNumberRoot;
	protected GameObject			mSkillUIRoot;
	protected GameObject			AntiqueUIRoot;
	protected GameObject			ResueltUIRoot;
	protected GameObject			PreorderRoot;

	protected AnimationEventCall	mAnimationEventCall;

	protected UIResult_AntiqueShow mAnitiqueShow;
	protected UIResult_SkillShow mSkillShow;
	protected UIResult_ResultShow mResultShow;
	protected UIResult_EndTextShow mEndTextShow;
	protected UIResult_PreorderShow mPreorderShow;
	public eGameResultUIState mUIState;

	protected tk2dTextMesh 			mSunText;
	protected tk2dTextMesh 			mScoreText;
	protected tk2dTextMesh			mHeartText;
	protected tk2dTextMesh 			mBounesText;

	protected Tk2DTextDynamicTray   mSunTween;
	protected Tk2DTextDynamicTray   mScoreTween;

	public GameObject 				mIconCrystalSpr;
	public GameObject 				mIconSunSpr;

	protected GameObject	 		mUI_LevelEnd_goldcoin;
	protected GameObject 			mUIGlodCoinEffect;

	public Animation 				mUI_BlackBack;

	public UI_Game_ResultEnd() : base(eUIType.Game_Result)
	{
	}

	private void Init()
	{
		mGlobaldata				= ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		mMhUnit					= ToolInterface.GetMoudleHandler<MHUnit>();
		mGame					= ToolInterface.GetMoudleHandler<MHGame>();

		
		// General game-logic handler read for crystal score, sun badges and bonuses.
		mGeneral				= mGame.mGLP_General;

		mNumberRoot				= ToolsEx.FindScriptInChild<Transform>(mRoot,"NumberRoot").gameObject;
		mSkillUIRoot				= ToolsEx.FindScriptInChild<Transform>(mRoot,"SkillUIRoot").gameObject;
		AntiqueUIRoot			= ToolsEx.FindScriptInChild<Transform>(mRoot,"AntiqueUIRoot").gameObject;
		ResueltUIRoot				= ToolsEx.FindScriptInChild<Transform>(mRoot,"ResueltUIRoot").gameObject;
		PreorderRoot				= ToolsEx.FindScriptInChild<Transform>(mRoot,"PreorderRoot").gameObject;

		mIconCrystalSpr			= ToolsEx.FindScriptInChild<Transform>(mRoot,"IconCrystalSpr").gameObject;
		mIconSunSpr				= ToolsEx.FindScriptInChild<Transform>(mRoot,"IconSunSpr").gameObject;

		// The single animation-event component under "Mid" is passed to every sub-panel.
		mAnimationEventCall		= ToolsEx.FindScriptInChild<AnimationEventCall>(mRoot,"Mid");

		mUIGlodCoinEffect		= ToolsEx.FindScriptInChild<Transform>(mNumberRoot,"UIGlodCoinEffect").gameObject;

		mAnitiqueShow			= new UIResult_AntiqueShow();
		mAnitiqueShow.Init(AntiqueUIRoot,mAnimationEventCall);

		mSkillShow				= new UIResult_SkillShow();
		mSkillShow.Init(mSkillUIRoot,mAnimationEventCall);

		mResultShow				= new UIResult_ResultShow();
		mResultShow.Init(ResueltUIRoot,mAnimationEventCall);

		mEndTextShow			= new UIResult_EndTextShow();
		mEndTextShow.Init(mRoot,mAnimationEventCall);

		mPreorderShow			= new UIResult_PreorderShow();
		mPreorderShow.Init(PreorderRoot,mAnimationEventCall);

		mScoreText 				= ToolsEx.FindScriptInChild<tk2dTextMesh>(mRoot,"GoldText");
		mSunText					= ToolsEx.FindScriptInChild<tk2dTextMesh>(mRoot,"SunText");
		mHeartText				= ToolsEx.FindScriptInChild<tk2dTextMesh>(mRoot,"HeartText");
		mBounesText				= ToolsEx.FindScriptInChild<tk2dTextMesh>(mRoot,"BounesText");

		mUI_LevelEnd_goldcoin     = ToolsEx.FindScriptInChild<Transform>(mNumberRoot, "UI_LevelEnd_goldcoin").gameObject;
		// The coin effect stays hidden until PlayEndScoreEffect turns it and its particle systems
		// on.
		mUI_LevelEnd_goldcoin.SetActive(false);

		mScoreTween				= new Tk2DTextDynamicTray();
		mScoreTween.Init(mScoreText);

		mSunTween				= new Tk2DTextDynamicTray();
		mSunTween.Init(mSunText);

		mUI_BlackBack       = ToolsEx.FindScriptInChild<Animation>(mRoot, "UI_BlackBack");
		mUI_BlackBack.gameObject.SetActive(false);

	}

	public void PlayEndScoreEffect()
	{
		mUI_LevelEnd_goldcoin.SetActive(true);
		mUIGlodCoinEffect.SetActive(true);
		ToolsEx.SetObjParticleSystemEnable(true, mUI_LevelEnd_goldcoin);
	}

	/// <summary>
	///  黑屏效果的总控制
	/// </summary>
	/// <param name="_state"> 分别代表开始 结束 删除</param>
	public void BlackBack(int _state)
	{
		// State 0 shows the black screen and plays "goout". State 1 plays "dead" only if the
		// screen is already active. Any other value hides it.
		if (_state == 0)
		{
			mUI_BlackBack.gameObject.SetActive(true);
			mUI_BlackBack.Play("goout");
		}
		else if (_state == 1)
		{
			if (mUI_BlackBack.gameObject.activeInHierarchy)
			{
				mUI_BlackBack.Play("dead");
			}
		}
		else
		{
			mUI_BlackBack.gameObject.SetActive(false);
		}
	}

	[EventMethod(0)]
	protected void GameValueChange(Event_Game_ValueChange _dead)
	{
		// RunCrystal and SunBadge start tweens to the value cast to int, which drops any fraction,
		// so 12.7 becomes 12. Bonuses rereads run data instead of the event value. Other change
		// types are ignored.
		switch (_dead.mChangeType)
		{
			case eChangeValueType.RunCrystal:
				mScoreTween.StartShowValue((int)_dead.mValue);
				break;
			case eChangeValueType.SunBadge:
				mSunTween.StartShowValue((int)_dead.mValue);
				break;

			case eChangeValueType.Bonuses:
				SetBounesText();
				break;
		}
	}

	[EventMethod(0)]
	protected void PlayerHpChange(Event_State_HpChange _change)
	{
		SetHeartText();
	}

	public void StartToShowDeadText()
	{
		mNumberRoot.SetActive(false);
		mEndTextShow.StartToShowDeadText();
		SetHeartText();
	}

	protected void SetHeartText()
	{
		// Text is left life over max life, for example "2/3".
		mHeartText.text					 = mMhUnit.mainPlayer.mPairData.mLeftLife + "/" + mMhUnit.mainPlayer.mPairData.mMaxLife;
	}

	protected void SetBounesText()
	{
		float score						= mGeneral.mGameRunData.mBonuses;
		// "f2" shows two decimals, so a bonus of 3.5 displays as "3.50".
		mBounesText.text                    = score.ToString("f2");
	}

	public void StartToShow(eGameResultUIState _state,int _value = 0)
	{
		mRoot.SetActive(true);
		// The coin effect is hidden on every show, so it only appears after a later
		// PlayEndScoreEffect.
		mUIGlodCoinEffect.SetActive(false);
		switch (_state)
		{

			case    eGameResultUIState.Antique:
				mNumberRoot.SetActive(true);
				mAnitiqueShow.StartToShow();
				break;
			case eGameResultUIState.Skill:
				mNumberRoot.SetActive(true);
				mSkillShow.StartToShow();
				break;
			case eGameResultUIState.Result:
				mNumberRoot.SetActive(true);
				mResultShow.StartToShow(_value);
				break;
			case eGameResultUIState.EndText:
				mNumberRoot.SetActive(false);
				// A value of 1 selects the revive text. Any other value shows the normal end text.
				if (_value == 1)
				{
					mEndTextShow.StartToShowReviveText();
				}
				else
				{
					mEndTextShow.StartToShow();
				}
				break;
			case eGameResultUIState.Preorder:
				mNumberRoot.SetActive(false);
				mPreorderShow.StartToShow();
				break;
		}
		// The Result state shows the crystal score from the run data. Every other state shows
		// mRunCrystalScore. ForceSet sets the displayed number directly instead of tweening to it.
		if(_state==eGameResultUIState.Result)
		{
			mScoreTween.ForceSet(mGeneral.mGameRunData.mCrystalScore);
		}
		else
		{
			mScoreTween.ForceSet(mGeneral.mRunCrystalScore);
		}
		
		mSunTween.ForceSet(mGeneral.mGameRunData.mSunBadge);
		SetHeartText();
		SetBounesText();
	}


	/// <summary>
	/// Hides every panel and the number row. Content appears again only through StartToShow.
	/// </summary>
	protected void HideAll()
	{
		mNumberRoot.SetActive(false);
		mSkillUIRoot.SetActive(false);
		AntiqueUIRoot.SetActive(false);
		ResueltUIRoot.SetActive(false);
		PreorderRoot.SetActive(false);
		mEndTextShow.HideAll();
	}

	public override void OnShow()
	{
		mRoot.SetActive(true);
		// Showing the entity activates the root but hides every panel, so StartToShow must follow
		// for anything to be visible.
		HideAll();
	}

	public override void OnHide()
	{
		mRoot.SetActive(false);
		HideAll();

	}

	public override void Create(GameObject _root)
	{
		base.Create(_root);
		Init();
		EventInterface.RegistEventListener(this);

	}

	public override void Destory()
	{
		base.Destory();
		EventInterface.UnRegistEventListener(this);
		mAnitiqueShow.Destory();
		mAnitiqueShow = null;
		mSkillShow.Destory();
		mSkillShow = null;
		mResultShow.Destory();
		mResultShow = null;
		mGlobaldata = null;
		mScoreTween = null;

		mGeneral = null;

		mGame = null;
	}

	public override void Update()
	{
		base.Update();

		// Both counters advance here once per frame. Without this, StartShowValue would not move
		// the text.
		mScoreTween.Update();
		mSunTween.Update();
	}

}
