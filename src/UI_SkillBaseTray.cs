/*
 * Base class for a skill slot button. Init finds the price and amount texts, selection marker, buy
 * effect and icon under the root, and wires the root's own tk2dUIItem click to ButtonClick. It
 * starts with the marker and effect hidden. ButtonClick passes this tray to the callback given to
 * Init. SetSkillGroup picks the icon from the skill enum value, and Destory drops references and
 * destroys the root.
 */
using UnityEngine;
using DevTools;

/// <summary>
/// 控制技能车基类（用于规范接口）
/// </summary>
public class UI_SkillBaseTray
{
    public GameObject mRoot;
    //购买需求的性格粉水晶价格
    public tk2dTextMesh mTextGold;

    //未购买状态显示的剩余数量
    public tk2dTextMesh mTextAmount;
    public tk2dUIItem mBtn;

    public SkillGroupTray mSkillGroup;
    public tk2dSprite mIconShow;

    public GameObject mSelect;

    public GameObject mBuyEffect;
    protected SellSkillClickCallBack mCallBack;

    public virtual void Init(GameObject _root, SellSkillClickCallBack _callback)
    {
        mRoot = _root;
        mTextGold = mRoot.FindScriptInChild<tk2dTextMesh>("Text_gold");
        mTextAmount = mRoot.FindScriptInChild<tk2dTextMesh>("Text_amount");
        mSelect = mRoot.FindScriptInChild<Transform>("SelectRoot").gameObject;

        mBuyEffect = mRoot.FindScriptInChild<Transform>("UI_EftBuy").gameObject;

        mIconShow = mRoot.FindScriptInChild<tk2dSprite>("IconShow");
        mBtn = mRoot.GetComponent<tk2dUIItem>();
        mBtn.OnClick += ClickBtnEvent;
        // The click sound is turned off; whatever handles the callback decides the feedback.
        mBtn.mPlaySound = false;
        mCallBack = _callback;

        mBuyEffect.SetActive(false);

        SetSelect(false);
    }

    public void SetSelect(bool _select)
    {
        // The null check lets a root without a SelectRoot child skip the marker.
        if (mSelect != null)
        {
            mSelect.SetActive(_select);
        }
    }

    protected void ClickBtnEvent()
    {
        ButtonClick();
    }

    public void PlayBuyEffect()
    {
        mBuyEffect.SetActive(true);
        ToolsEx.SetObjParticleSystemEnable(true, mBuyEffect);
    }

    public virtual void ButtonClick()
    {
        mCallBack(this);
    }

    public virtual void SetSkillGroup(SkillGroupTray _skillgroup)
    {
        mSkillGroup = _skillgroup;
        int idex = (int)mSkillGroup.mSkillenum;
        // The sprite is named after the enum's integer value, for example 4 selects sprite "4".
        mIconShow.SetSprite(idex.ToString());
    }

    public virtual void Destory()
    {
        mSkillGroup = null;
        mCallBack = null;

        mTextGold = null;
        mTextAmount = null;
        mBtn = null;
        // Destroys the whole slot object; this tray must not be used afterwards.
        MonoBehaviour.Destroy(mRoot);

    }

}
