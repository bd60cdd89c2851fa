/*
 * Temporarily swaps every mesh and skinned mesh renderer under a sprite to one outline material,
 * then puts the original materials back. Init records the originals in renderer order. SetUpColor
 * tints the target material red or blue and assigns it to all renderers, and Exit restores the
 * originals.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitMatrialStore
{
    public Material mTargetMaterial;
    public SpriteBase mSpriteUnit;

    protected Material mOrgMaterial;//原始材料
    protected List<MeshRenderer> mMeshRenderList;
    protected List<SkinnedMeshRenderer> mSkinnedMeshRenderList;
    /// <summary>
    /// Holds the mesh renderer materials first and the skinned ones after them; Exit depends on
    /// that order.
    /// </summary>
    private List<Material> mOrgMaterialList = new List<Material>();

    public void Init(SpriteBase _sprunit, Material _target)
    {
        mSpriteUnit = _sprunit;
        mTargetMaterial = _target;

        mMeshRenderList = mSpriteUnit.mRoot.FindScriptInChilds<MeshRenderer>();
        mSkinnedMeshRenderList = mSpriteUnit.mRoot.FindScriptInChilds<SkinnedMeshRenderer>();
        mOrgMaterialList.Clear();

        for (int i = 0; i < mMeshRenderList.Count; i++)
        {
            mOrgMaterial = mMeshRenderList[i].material;
            mOrgMaterialList.Add(mOrgMaterial);
        }

        for (int i = 0; i < mSkinnedMeshRenderList.Count; i++)
        {
            mOrgMaterial = mSkinnedMeshRenderList[i].material;
            mOrgMaterialList.Add(mOrgMaterial);
        }
    }

    public void SetUpColor(eOutLineColor _Color)
    {
        // Red is the fallback for any color without a case.
        Color ocolor = Color.red;

        switch (_Color)
        {
            //红色
            case eOutLineColor.Red:
                ocolor = Color.red;
                break;
            //蓝色                          
            case eOutLineColor.Blue:
                ocolor = Color.blue;
                break;
            default:
                break;
        }

        mTargetMaterial.SetColor("_Color", ocolor);
        // The texture comes from mOrgMaterial, which after Init holds the material of the last
        // renderer collected.
        mTargetMaterial.mainTexture = mOrgMaterial.mainTexture;

        for (int i = 0; i < mMeshRenderList.Count; i++)
        {
            mMeshRenderList[i].material = mTargetMaterial;
        }

        for (int i = 0; i < mSkinnedMeshRenderList.Count; i++)
        {
            mSkinnedMeshRenderList[i].material = mTargetMaterial;
        }
    }

    public void Exit()
    {
        for (int i = 0; i < mMeshRenderList.Count; i++)
        {
            mMeshRenderList[i].material = mOrgMaterialList[i];
        }

        for (int i = 0; i < mSkinnedMeshRenderList.Count; i++)
        {
            // The skinned renderers' originals start after the mesh entries; for example, with 3
            // mesh renderers the first skinned one takes index 3.
            mSkinnedMeshRenderList[i].material = mOrgMaterialList[mMeshRenderList.Count + i];
        }
    }
}
