/*
 * Growing vertex, UV, triangle-index and color lists shared by tree pieces and thorns. Each
 * appends its own slots, then overwrites its vertices in place as it grows.
 */
using UnityEngine;
using System.Collections.Generic;

//动态网格数据缓存
public class DynameicDataCreater
{
    public List<Vector3> mVertices = new List<Vector3>();
    public List<Vector2> mUVs = new List<Vector2>();
    public List<int> mTriangles = new List<int>();
    public List<Color> mColors = new List<Color>();
}
