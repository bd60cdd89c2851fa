/*
 * References to a show root, a UI root, a game music object and a start audio object.
 */
using UnityEngine;

public class StartGameStamp : MonoBehaviour
{
    public GameObject mShowRoot;
    public GameObject mShowUI;
    public GameObject mGameMusic;
    public GameObject mStartAudio;
}
