using UnityEngine;

public class FollowObj : MonoBehaviour
{
    public GameObject mFollowPbj;

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Only the world position is copied each frame; rotation and scale are not followed.
	    if(mFollowPbj != null)
        {
            this.transform.position = mFollowPbj.transform.position;
        }
	}
}
