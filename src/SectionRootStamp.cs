/*
 * Holds one width value set on a section's root object.
 */
using UnityEngine;

public class SectionRootStamp : MonoBehaviour
{
    public float mWidth;
}
