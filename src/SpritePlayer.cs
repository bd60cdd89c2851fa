/*
 * Player sprite that owns a legacy animator handler, its physics and collider components, and two
 * timers. One timer toggles the mesh between full and faint alpha while invincible; the other
 * re-enables the smoke effect after it is used. Create must run first, because it builds the
 * timers and caches the renderer and original shader. Update then advances both timers each frame.
 */
using UnityEngine;

public class SpritePlayer : SpriteBase
{
    public int mGender;
    public EH_LegacyAnimator mAnimator;
    public Rigidbody2D mRigidbody2d;
    public CircleCollider2D mCircleCollider;
    public SpriteColliderEvent mSpriteColliderEvent;
    public bool mIsBlock;
    protected SkinnedMeshRenderer mSkinMeshRender;
    protected Shader mBackOrgShader;
    protected bool mShowChange;
    protected TimeTick mInvincibleTime;
    protected TimeTick mSmokeTime;
    protected bool mCanUseSmoke;
    public SpritePlayer(eSpriteType _type) : base(_type)
    {
    }
    /// <summary>
    /// Swaps in a transparent shader and starts the blink timer. EndInvincibleShow restores the
    /// shader cached in Create.
    /// </summary>
    public void StartInvincibleShow()
    {
        mInvincibleTime.Init(0.1f, InvincibleTimeEnd, -1, false);
        mInvincibleTime.Start();
        // Starts false, so the first callback flips it to true and keeps full alpha; the next one
        // drops alpha to 0.15.
        mShowChange = false;
        mSkinMeshRender.material.shader = Shader.Find("Custom/Unlit/TansparentValue");
        mSkinMeshRender.material.SetFloat("_Alpha", 1.0f);

    }
    public void EndInvincibleShow()
    {
        mInvincibleTime.Stop();
        mShowChange = true;
        mSkinMeshRender.material.shader = mBackOrgShader;
    }
    public void SetColliderEnable(bool _isactive)
    {
        mCircleCollider.enabled = _isactive;
    }
    /// <summary>
    /// Returns true only while mCanUseSmoke is set. It then clears the flag and starts mSmokeTime,
    /// whose callback sets it back.
    /// </summary>
    public bool CanUseSmokeEffect()
    {
        if (!mCanUseSmoke)
        {
            return false;
        }

        mSmokeTime.Init(0.1f, SmokeTimeEnd, 1, false);
        mSmokeTime.Start();
        mCanUseSmoke = false;
        return true;
    }
    void SmokeTimeEnd(TimeTick _tt)
    {
        mCanUseSmoke = true;
    }
    /// <summary>
    /// Each call toggles alpha between 1.0 and 0.15, which produces the blink.
    /// </summary>
    void InvincibleTimeEnd(TimeTick _tt)
    {
        mShowChange = !mShowChange;
        mSkinMeshRender.material.SetFloat("_Alpha", mShowChange ? 1.0f : 0.15f);
    }
    void CreateHandler()
    {
        mAnimator = new EH_LegacyAnimator();
        AddSpriteHandler(mAnimator, true);
    }
    void ChangeState()
    {

    }
    public override void Create(GameObject _root)
    {
        base.Create(_root);
        CreateHandler();
        ChangeState();
        mRigidbody2d = _root.GetComponent<Rigidbody2D>();
        mCircleCollider = _root.GetComponent<CircleCollider2D>();
        // Adds a collider event component and links it back to this player.
        mSpriteColliderEvent = _root.AddComponent<SpriteColliderEvent>();
        mSpriteColliderEvent.mSpritePlayer = this;

        mInvincibleTime = new TimeTick();
        mSmokeTime = new TimeTick();
        mSkinMeshRender = mRoot.FindScriptInChild<SkinnedMeshRenderer>();
        // The original shader is cached here so EndInvincibleShow can put it back.
        mBackOrgShader = mSkinMeshRender.material.shader;
        mCanUseSmoke = true;
    }
    public override void Destory()
    {
        base.Destory();


    }
    [EventMethod(eGameEvent.EntityMotionMoveEnd)]
    protected void MoveEnd(Event_Entity_MotionMoveEnd _move)
    {
    }
    public override void Update()
    {
        base.Update();
        // The timers exist only after Create, hence the null checks.
        if (mInvincibleTime != null)
        {
            mInvincibleTime.Update();
        }
        if (mSmokeTime != null)
        {
            mSmokeTime.Update();
        }
    }


}
