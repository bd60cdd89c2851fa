/*
 * Holds the eSoundPlay value attached to a sound resource object.
 */
using UnityEngine;

//声音资源：注册名
public class SoundResStamp : MonoBehaviour
{
    public eSoundPlay mSoundType;
}
