/*
 * Owns a list of GameLP processors with unique names. InitializeAllGlp and StartAllGlp run over
 * the whole list, Update removes and destroys finished processors and updates the rest, and
 * Destory destroys all of them and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
public class LogicProcessMgr
{
    protected List<GameLP> mGLPList = new List<GameLP>();

    public LogicProcessMgr()
    {
    }

    public void InitializeAllGlp()
    {
        for(int i=0;i<mGLPList.Count;i++)
        {
            mGLPList[i].Initialize();
        }
    }

    public void StartAllGlp()
    {
        for (int i = 0; i < mGLPList.Count; i++)
        {
            mGLPList[i].Start();
        }
    }

    public void AddGLP(GameLP _glp)
    {
        if(_glp!=null)
        {
            for (int i = 0; i < mGLPList.Count; i++)
            {
                GameLP lp = mGLPList[i];
                // On a duplicate name, the processor already in the list is kept and the new one
                // is ignored with an error log.
                if(lp.mName==_glp.mName)
                {
                    Debug.LogError("已经有了同样的逻辑处理器了");
                    return;
                }
            }
            this.mGLPList.Add(_glp);
        }
    }

    public void Destory()
    {
        for (int i = 0; i < mGLPList.Count; i++)
        {
            GameLP glp = mGLPList[i];
            glp.Destory();
        }
        mGLPList.Clear();
    }

    public void Update()
    {
        for (int i = 0; i < mGLPList.Count; i++)
        {
            GameLP glp = mGLPList[i];
            if(glp.mIsDone)
            {
                // Removed before Destory is called, and i is decremented so the item that shifts
                // into slot i is not skipped. A processor that finishes during its own Update is
                // removed on the next frame.
                mGLPList.RemoveAt(i);
                glp.Destory();
                i--;
                continue;
            }
            mGLPList[i].Update();
        }
    }
}
