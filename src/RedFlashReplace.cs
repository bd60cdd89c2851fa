/*
 * Awake caches the material and its color. StartToPlay turns it red and sets a 0.1 s timer that
 * Update counts down, restoring the cached color at zero; a repeat call mid-flash restarts the
 * timer.
 */
using UnityEngine;

//受击时闪红
public class RedFlashReplace : MonoBehaviour
{
    protected Material mMaterial;
    protected Color mOrgColor;
    protected float mLeftTime;
    protected float mFlashTime = 0.1f;

    void Awake()
    {
        mMaterial = GetComponent<Renderer>().material;
        mOrgColor = mMaterial.color;
    }

    public void StartToPlay()
    {
        mLeftTime = mFlashTime;
        mMaterial.color = Color.red;
    }

    void Update()
    {
        if (mLeftTime > 0)
        {
            mLeftTime -= Time.deltaTime;
            if (mLeftTime <= 0)
            {
                mMaterial.color = mOrgColor;
            }
        }
    }
}
