/*
 * Owns a SoundManager: Init creates and initializes one, and Destory shuts it down and releases
 * the reference.
 */
using UnityEngine;

public class Soundvessel
{
    public SoundManager mSoundMgr;

    public void Init()
    {
        mSoundMgr = new SoundManager();
        mSoundMgr.Init();
    }

    public void Destory()
    {
        mSoundMgr.Destory();
        mSoundMgr = null;
    }
}
