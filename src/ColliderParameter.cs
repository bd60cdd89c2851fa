/*
 * Holds one direction vector as a public, mutable field.
 */
using UnityEngine;

public class ColliderParameter
{
    public Vector3 mDirection;
}
