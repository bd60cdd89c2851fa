/*
 * Holds a scene record's root object and returns it again through the root property.
 */
using UnityEngine;

//一个场景的记录：根节点上挂GalaxyRecord，子节点是功能物件
public class SpaceMemory
{
    public GameObject mRoot;

    public GameObject root
    {
        get { return mRoot; }
    }
}
