/*
 * On-screen button with two visual states. SetBtnDowm shows the down art and sets state to 1,
 * while SetBtnUp and Start show the up art and set state back to 0.
 */
using UnityEngine;

public class MyVirtualButton : MonoBehaviour
{
    protected int mClickState;
    public int state
    {
        get { return mClickState; }
    }

    public Collider2D mCollider;
    //上
    public GameObject mUpRoot;
    //下
    public GameObject mDownRoot;

    // Use this for initialization
    void Start()
    {
        mUpRoot.gameObject.SetActive(true);
        mDownRoot.gameObject.SetActive(false);
        mClickState = 0;
    }

    public void SetBtnDowm()
    {
        mUpRoot.gameObject.SetActive(false);
        mDownRoot.gameObject.SetActive(true);
        mClickState = 1;
    }

    public void SetBtnUp()
    {
        mUpRoot.gameObject.SetActive(true);
        mDownRoot.gameObject.SetActive(false);
        mClickState = 0;
    }
}
