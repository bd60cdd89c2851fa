using UnityEngine;

public class UIRepution : MonoBehaviour
{
    public tk2dSprite mtk2Dicon;
    public tk2dTextMesh mText;
	// Use this for initialization
	void Start ()
    {
        
	}

    public void SetIcon(int _level)
    {
        // Tens pick the icon and units the text, e.g. 27 gives icon_03 and "7".
        int integer = _level / 10;      // 整数；头上的字母
        int remainder = _level % 10;    // 余数；头上的数字

        // Clamped to 0..3, so 45 gives icon_04. A negative level keeps a negative remainder, e.g.
        // -3 shows "-3".
        if (integer <= 0)
        {
            integer = 0;
        }

        if (integer >= 3)
        {
            integer = 3;
        }

        mtk2Dicon.SetSprite("icon_0" + (integer+1));
        mText.text = remainder.ToString();
    }

	// Update is called once per frame
	void Update ()
    {

    }
}
