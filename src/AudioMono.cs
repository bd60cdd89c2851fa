/*
 * Each played sound object carries this component. Non-looping instances count down their lifetime
 * and destroy their own GameObject, and destruction is reported through an optional callback.
 */
using UnityEngine;
public delegate void AudioOnDestroy(AudioMono _audio);
public class AudioMono : MonoBehaviour {
    
    public string mName; //名称
    public AudioSource mSource;
    public int mType; //类型
    public bool isLoop;
    public float mLifeTime; //销毁时间
    public float mOrgvolume;
    private float mLeftTime;

    public AudioOnDestroy mOndestory;

    public void Stop()
    {
        if (mSource != null)
        {
            mSource.Stop();
            Destroy(mSource);            
        }
        Destroy(gameObject);
    }

    void Start()
    {
        // Start runs before the first Update, after the creating code has already set isLoop and
        // mLifeTime, so the countdown starts from those values.
        if (isLoop == false)
            mLeftTime = mLifeTime;
    }

	void Update () 
    {
        if (isLoop == false)
        {
            mLeftTime -= Time.deltaTime;
            if (mLeftTime <= 0)
            {
                Destroy(gameObject);
            }
        }
	}


    void OnDestroy()
    {
        if (mOndestory != null)
        {
            mOndestory(this);
        }
    }
}
