/*
 * Destroys its GameObject once the child tk2d animator's current clip has run its full length. If
 * Awake finds no animator, the object is destroyed at once. The timing coroutine starts in Start.
 */
using UnityEngine;
using System.Collections;

//计算tk2d上面动画时间 ，播放完 销毁此挂载的gameObject
public class Tk2DAniTimeDestory : MonoBehaviour
{
    tk2dSpriteAnimator mAnimator;
    public void Awake()
    {
        mAnimator = ToolsEx.FindScriptInChildren<tk2dSpriteAnimator>(gameObject);

        if(mAnimator == null)
        {
            Destroy(this.gameObject);
            return;
        }
    }
    //检查动画时间
	// Use this for initialization
	void Start ()
    {
        StartCoroutine("CheckTime");
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    IEnumerator CheckTime()
    {

        if (mAnimator.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop ||
            mAnimator.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection)
        {
            // For looping clips this only adds one frame of delay, and the object is still
            // destroyed after one clip length.
            yield return null;
        }

        yield return new WaitForSeconds(mAnimator.CurrentClip.allTime);
        Destroy(this.gameObject);
    }

}
