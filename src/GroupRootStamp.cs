/*
 * Component tagging its GameObject with an eGroupDifficulty value.
 */
using UnityEngine;

public class GroupRootStamp : MonoBehaviour
{
    public eGroupDifficulty mDifficulty;
}
