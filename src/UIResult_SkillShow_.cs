/*
 * Holds one shop offer: its kind, its skill group, the single skill chosen from that group, its
 * stock and its price. It wraps a UI_SkillChangeTray that shows it. SetUpSkillChangeTray must run
 * before SetUpSkillConfig, because the stock text is written through the view that the first call
 * creates. A click on the view is passed to the owner's callback, together with this offer.
 */
using UnityEngine;

public delegate void SellResultCallBack( UI_SkillResultTary _ui );

public class UI_SkillResultTary
{
    public eSkillChangeType mChangeType;

    public UI_SkillChangeTray mUiChangeTray;

    public SkillGroupTray mSkillGroupTray;

    public SkillSingleTray mSkillSingleTray;

    protected SellResultCallBack mResultCallBack;

    public bool mIsTheBest;

    public bool mIsSelect = false;

    protected int mMaxAmout;

    public int mLeftAmout;

    public int mConfigPrice = 0;

    public int mPrice = 0;

    public float mBounesValue;



    public void SetSelect( bool _select )
    {
        this.mIsSelect = _select;
        mUiChangeTray.SetSelect( mIsSelect );
    }

    public void SetPrice( int _price )
    {
        mPrice = _price;
        mUiChangeTray.SetGlod( mPrice );
    }

    /// <summary>
    /// There is no lower bound here. The caller checks that mLeftAmout is above zero before it
    /// calls this.
    /// </summary>
    public void CostOne()
    {
        mLeftAmout -= 1;
        SetLeftText();
    }

    protected void SetLeftText()
    {
        mUiChangeTray.SetLeft( mLeftAmout );
    }



    public void SetUpSkillChangeTray( GameObject _goTemp , SellResultCallBack _SellCallBack )
    {
        this.mUiChangeTray = new UI_SkillChangeTray();
        this.mUiChangeTray.Init( _goTemp, ClickCallBack );
        this.mResultCallBack = _SellCallBack;
        mUiChangeTray.SetSkillGroup( mSkillGroupTray );
    }

    /// <summary>
    /// Bonus and best offers take the group's highest skill; all others take a random usable one. A
    /// skill offer stocks one unit. The other kinds stock value1, truncated, so 3.7 gives 3.
    /// mConfigPrice is only the base price; the owner sets the real price through SetPrice.
    /// </summary>
    public void SetUpSkillConfig()
    {
        if( mChangeType == eSkillChangeType.Bonuses )
        {
            this.mSkillSingleTray = mSkillGroupTray.GetTheHighSkill();
            this.mBounesValue = this.mSkillSingleTray.mConfig.value2;
        }
        else if( mIsTheBest == true )
        {
            this.mSkillSingleTray = mSkillGroupTray.GetTheHighSkill();
        }
        else
        {
            this.mSkillSingleTray = mSkillGroupTray.GetRandomUseSkill();
        }

        if( this.mChangeType == eSkillChangeType.Skill )
        {
            mMaxAmout = 1;
            mLeftAmout = 1;
        }
        else
        {
            Config_Skill thisConfig = this.mSkillSingleTray.mConfig;
            int amout = (int)( thisConfig.value1 );
            mMaxAmout = amout;
            mLeftAmout = amout;
        }

        mConfigPrice = this.mSkillSingleTray.mConfig.buy;

        SetLeftText();
    }

    protected void ClickCallBack( UI_SkillBaseTray _Tray)
    {
        if( this.mResultCallBack != null )
        {
            mResultCallBack( this );
        }
    }

    public void Destory()
    {
        mSkillGroupTray = null;
        mUiChangeTray.Destory();
        mUiChangeTray = null;
        mSkillSingleTray = null;
        mResultCallBack = null;
    }
}
