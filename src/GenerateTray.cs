/*
 * Wraps one GenerateStamp. GenerateInfo activates it and collects the SpriteStampBase scripts
 * under it, DestoryFirst deactivates and destroys its object, and Destory only drops the
 * references.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateTray
{
    public GenerateStamp mGenerateStamp;
    public List<SpriteStampBase> mSpriteList;
    
    public GenerateTray()
    {
        
    }

    public void Init(GenerateStamp _root)
    {
        mGenerateStamp = _root;
    }

    public void GenerateInfo()
    {
        mGenerateStamp.gameObject.SetActive(true);
        mSpriteList = ToolsEx.FindScriptsInChild<SpriteStampBase>(mGenerateStamp.gameObject);
    }

    public void DestoryFirst()
    {
        mGenerateStamp.gameObject.SetActive(false);
        GameObject obj = mGenerateStamp.gameObject;
        GameObject.Destroy(obj);
        Destory();
    }

    public void Destory()
    {
        if (mSpriteList != null)
            mSpriteList.Clear();
        mGenerateStamp = null;
    }
}
