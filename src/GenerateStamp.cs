/*
 * Component tagging its GameObject with an integer difficulty value.
 */
using UnityEngine;

public class GenerateStamp : MonoBehaviour
{
    public int mDifficulty;
}
