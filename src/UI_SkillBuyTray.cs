/*
 * Shows one skill slot that may be empty, offered for coins or holding a skill. Active switches
 * between the filled view and the empty view, which it dims to alpha 0.5. SetUnlockShow shows the
 * coin price, stores a click callback and raises the empty view to full alpha. SetSkillSingeTray
 * binds a skill, sets its icon and calls UpdateValue. Active always hides the coin view, so
 * SetUnlockShow must come after it.
 */
using UnityEngine;
using DevTools;

public class UI_SkillBuyTray
{
    public GameObject mRoot;

    protected GameObject mSkillTrayShowOut;
    protected GameObject mSkillTrayShow;
    protected GameObject mSkillBuyShow;

    protected GameObject mCoinBuy;

    /// <summary>
    /// Set by Active and read through active; it changes no view by itself.
    /// </summary>
    protected bool mIsActive;

    public bool active
    {
        get { return mIsActive; }
    }

    public SkillSingleTray mSkillSingeTray;
    public eSkillConfig mSkillType;

    protected tk2dSprite mIconShow;
    protected tk2dTextMesh mValueText;

    protected tk2dTextMesh mCoinText;
    protected tk2dUIItem mBuyBtn;

    public bool hasSkill
    {
        get { return mSkillSingeTray != null; }
    }

    protected System.Action mBuyClickBack;

    public void Init(GameObject _root)
    {
        mRoot = _root;
        mIsActive = false;
        mSkillTrayShowOut = mRoot.FindScriptInChild<Transform>("SkillTrayShowOut").gameObject;
        mSkillTrayShow = mRoot.FindScriptInChild<Transform>("SkillTrayShow").gameObject;
        mSkillBuyShow = mRoot.FindScriptInChild<Transform>("SkillBuyShow").gameObject;

        mIconShow = mRoot.FindScriptInChild<tk2dSprite>("IconShow");
        mValueText = mRoot.FindScriptInChild<tk2dTextMesh>("ValueText");

        mCoinBuy = mRoot.FindScriptInChild<Transform>("CoinBuy").gameObject;

        mCoinText=mCoinBuy.FindScriptInChild<tk2dTextMesh>("CoinText");

        mBuyBtn = mCoinBuy.FindScriptInChild<tk2dUIItem>("BuyBtn");
        mBuyBtn.OnClick += ClickBuyBack;
        mSkillType = eSkillConfig.None;
    }

    public void Active(bool _isActive)
    {
        if (_isActive)
        {
            mSkillTrayShowOut.SetActive(false);
            mSkillBuyShow.SetActive(false);
            mSkillTrayShow.SetActive(true);
        }
        else
        {
            mSkillTrayShowOut.SetActive(true);
            SetEmptyShowValue(0.5f);
            mSkillBuyShow.SetActive(false);
            mSkillTrayShow.SetActive(false);
        }

        // A bound skill keeps its buy view shown even when the slot is inactive.
        if (mSkillSingeTray != null)
        {
            mSkillBuyShow.SetActive(true);

        }

        mIsActive = _isActive;

        mCoinBuy.SetActive(false);
    }

    protected void SetEmptyShowValue(float _value)
    {
        MeshRenderer lMR = mSkillTrayShowOut.GetComponent<MeshRenderer>();
        // Renderer.material gives this renderer its own material instance, so the alpha change
        // touches only this slot.
        lMR.material.SetFloat("_Alpha", _value);
    }

    public void SetUnlockShow(int _value, System.Action _BuyClick)
    {
        mBuyClickBack = _BuyClick;
        mCoinBuy.SetActive(true);
        mCoinText.text = _value + "";
        SetEmptyShowValue(1.0f);
    }

    protected void ClickBuyBack()
    {
        // Clicks do nothing until SetUnlockShow stores a callback.
        if (mBuyClickBack != null)
        {
            mBuyClickBack();
        }
    }

    public void SetSkillSingeTray(SkillSingleTray _tray)
    {
        mSkillSingeTray = _tray;

        mSkillBuyShow.SetActive(true);

        // The icon and the value format both depend on this type, so it is set before either.
        mSkillType = mSkillSingeTray.GetGroupType();

        mIconShow.SetSprite(((int)mSkillType).ToString());

        UpdateValue();
    }

    /// <summary>
    /// HP max and revive values are cast to int, which drops any fraction. The other three types
    /// use float, so a value of 3 prints as "x3". Any type not listed leaves the text as "x". A
    /// skill must be bound before calling this for a listed type.
    /// </summary>
    public void UpdateValue()
    {
        string lStr = "x";
        switch (mSkillType)
        {
            //HP上限
            case eSkillConfig.ItemHPMax:
                lStr += (int)mSkillSingeTray.mConfig.value1;
                break;
            //燃料上限
            case eSkillConfig.ItemENMax:
                lStr += (float)mSkillSingeTray.mConfig.value1;
                break;
            //获取资源+x%
            case eSkillConfig.ItemBonuses:
                lStr += (float)mSkillSingeTray.mConfig.value1;
                break;
            //复活
            case eSkillConfig.ItemRevive:
                lStr += (int)mSkillSingeTray.mConfig.value1;
                break;
            //任意道具
            case eSkillConfig.RamdonSkill:
                lStr += (float)mSkillSingeTray.mConfig.value1;
                break;
        }
        mValueText.text = lStr;
    }
}
