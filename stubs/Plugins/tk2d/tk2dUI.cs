// Stand-in of 2D Toolkit: UI widgets holding the state that is set and read (nothing is drawn).
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    float mValue;
    public float Value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength;
    public GameObject mContent;

    // the scrolled content: the child named "Content"
    public GameObject contentContainer
    {
        get
        {
            if (mContent == null)
            {
                Transform child = transform.Find("Content");
                if (child != null) mContent = child.gameObject;
            }
            return mContent;
        }
    }
}

public class tk2dUILayout : MonoBehaviour
{
    public Vector3 mMin;
    public Vector3 mMax;

    public Vector3 GetMinBounds() { return mMin; }
    public Vector3 GetMaxBounds() { return mMax; }
    public void SetBounds(Vector3 _min, Vector3 _max) { mMin = _min; mMax = _max; }
}

public class tk2dButton : MonoBehaviour { }
