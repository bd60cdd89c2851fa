/*
 * Wraps an effect root object. Create caches every ParticleSystem beneath it, inactive ones
 * included, and must run before Setenable, which plays or stops only that cached set. SetEnable
 * shows or hides the root itself, and SetSize scales it by the same factor on every axis.
 */
using System.Collections.Generic;
using UnityEngine;

//特效托管
public class effectTray
{
    public GameObject mRoot;
    protected List<ParticleSystem> mParticles;

    public void Create(GameObject _root)
    {
        mRoot = _root;
        mParticles = mRoot.FindScriptInChilds<ParticleSystem>();
    }

    //粒子播放开关
    public void Setenable(bool _able)
    {
        for (int i = 0; i < mParticles.Count; i++)
        {
            if (_able)
            {
                mParticles[i].Play();
            }
            else
            {
                mParticles[i].Stop();
            }
        }
    }

    //显示开关
    public void SetEnable(bool _able)
    {
        mRoot.SetActive(_able);
    }

    public void SetSize(float _size)
    {
        mRoot.transform.localScale = new Vector3(_size, _size, _size);
    }
}
