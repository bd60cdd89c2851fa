/*
 * Fades a tk2d text mesh in and out with a state machine driven by Update. It waits mDelay, raises
 * alpha over mUptime, holds for mStayTime, lowers alpha over mUptime again, then deactivates and
 * destroys its GameObject. StartToShow activates the object, stores the timings and zeroes the
 * alpha, and state -1 stops all work.
 */
using UnityEngine;

public class TextAlphaGoEnd : MonoBehaviour
{
    public tk2dTextMesh mtk2dTextMesh;

    private int mState;
    private float mTime;
    private float mDelay;
    private float mUptime;
    private float mStayTime;
    private Color mColor;


    public void StartToShow(float _delay, float _uptime, float _stayTime)
    {
        this.gameObject.SetActive(true);


        this.mDelay = _delay;
        this.mUptime = _uptime;
        this.mStayTime = _stayTime;

        this.mState = 0;

        mColor = mtk2dTextMesh.color;
        mColor.a = 0.0f;
        mtk2dTextMesh.color = mColor;
    }


	void Start ()
	{
		
	}

	void Update ()
	{
        if (mState < 0)
        {
            return;
        }
        mTime += Time.deltaTime;
        if (mState == 0)            // 延时
        {
            if (mTime >= mDelay)
            {
                mState = 1;
                // Leftover time carries into the next phase: a delay of 1 with mTime at 1.02
                // starts the fade-in at 0.02.
                mTime -= mDelay;
            }
        }
        else if (mState == 1)       // 显示
        {
            // Alpha is the share of mUptime elapsed and is forced to 1 on the frame the phase
            // ends: mUptime 0.5 with mTime 0.25 gives alpha 0.5.
            float vct = mTime / mUptime;

            if (mTime >= mUptime)
            {
                mState = 2;
                mTime -= mUptime;
                vct = 1;
            }

            mColor.a = vct;
            mtk2dTextMesh.color = mColor;
        }
        else if (mState == 2)       // 驻留
        {
            if (mTime >= mStayTime)
            {
                mState = 3;
                mTime -= mStayTime;
            }
        }
        else if (mState == 3)       // 消失
        {
            // The fade-out reuses mUptime as its length, so both fades last equally long.
            float vct = mTime / mUptime;

            if (mTime >= mUptime)
            {
                // State -1 makes every later Update return at once while Destroy is still pending.
                mState = -1;
                mTime -= mUptime;
                vct = 1;

                this.gameObject.SetActive(false);
                GameObject.Destroy(this.gameObject);
            }

            mColor.a = 1.0f - vct;
            mtk2dTextMesh.color = mColor;
        }
    }

}
