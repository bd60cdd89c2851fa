/*
 * A component that tags a GameObject with an integer id, mID, which defaults to 0.
 */
using UnityEngine;

public class ResStamp : MonoBehaviour
{
    public int mID = 0;
}
