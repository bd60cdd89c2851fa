/*
 * Holds the state of one loaded asset bundle: its progress, request, stamp, original object,
 * reference record, and lists of dependent and sub bundles. Relese resets this state and unloads
 * the bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceBundle
{
    public enumResourceFileProgress mProgress;
    public string mFileName;
    public AssetBundle mAssetBundle;
    public AssetbundleStamp mAssetStamp;
    public ResourceBundleRequest mRequest;
    public UnityEngine.Object mOriginalResource;
    public ResourceRefrence mRefrence;
    public List<ResourceBundle> mDependList;
    public List<ResourceBundle> mSubList;
    public int mSubResourceCount = -1;
    public ResourceBundle()
    {
        mDependList = new List<ResourceBundle>();
        mSubList = new List<ResourceBundle>();
        mRefrence = new ResourceRefrence();
    }

    public void Relese()
    {
        mProgress = enumResourceFileProgress.None;
        mAssetStamp = null;
        if (mRequest != null)
        {
            mRequest.Release();
        }
        mRequest = null;
        mOriginalResource = null;
        mRefrence = null;
        // Unload(true) also destroys objects already loaded from this bundle; mAssetBundle must be
        // non-null at this point.
        mAssetBundle.Unload(true);
        mAssetBundle = null;
    }
}
