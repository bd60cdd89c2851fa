/*
 * Component exposing GalaxyData: a base root plus layer roots, each with a rate that defaults to
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class GalaxyRecord : MonoBehaviour
{
    public GalaxyData mData;
}

[System.Serializable]
public class GalaxyData
{
    public GameObject mBaseRoot;
    public List<LayerData> mLayerData = new List<LayerData>();
}

//远景层：mRate 相对距离，越大移动越慢
[System.Serializable]
public class LayerData
{
    public GameObject mRoot;
    public float mRate = 1.0f;
}
