/*
 * Drives an energy bar display. Init caches the bar's child objects and records their starting
 * scale and positions. SetMpData then stretches the bar and moves its back marker in proportion to
 * how far max energy exceeds 100. UpdateMp sets the fill fraction each time it is called and shows
 * the red alarm below 20 percent. Init must run before either of the other methods.
 */
using UnityEngine;

public class UIMpDisplay
{
	protected GameObject mRoot;
	
	protected tk2dUIProgressBar		mEnergyBar;
	protected GameObject			mFixRoot;
	protected GameObject			mMaxMP_Back;
	protected GameObject			mMaxAhcorPoint;
	protected GameObject			mUIAlream;
	protected float		 			mOrgRootLength;
	protected float		 			mOrgMpLength;
	protected Vector3		 		mOrgBackPos;

	public UIMpDisplay()
	{
	}

	public void Init(GameObject _root)
	{
		mRoot					= _root;
		mEnergyBar				= ToolsEx.FindScriptInChild<tk2dUIProgressBar>(mRoot,"Energy_ProgressBar");
		mMaxMP_Back				= ToolsEx.FindScriptInChild<Transform>(mEnergyBar.gameObject,"MaxMP_Back").gameObject;
		mMaxAhcorPoint			= ToolsEx.FindScriptInChild<Transform>(mEnergyBar.gameObject,"MaxAhcorPoint").gameObject;
		mFixRoot				= ToolsEx.FindScriptInChild<Transform>(mEnergyBar.gameObject,"FixRoot").gameObject;
		mUIAlream				=	ToolsEx.FindScriptInChild<Transform>(mRoot,"UI_RedAlarm").gameObject;

		mOrgRootLength			= mFixRoot.transform.localScale.x;
		mOrgBackPos				= mMaxMP_Back.transform.localPosition;
		// Distance from the back marker to the anchor point. SetMpData moves the marker by this
		// amount for every extra 100 max energy.
		mOrgMpLength		= mMaxAhcorPoint.transform.localPosition.x - mOrgBackPos.x;

		mUIAlream.SetActive(false);
	}

	public void SetMpData(PairData _pairData)
	{
		// A max of 100 or less leaves the scale and marker position exactly as they are.
		if (_pairData.mEnergyMax <= 100f)
		{
			return;
		}
		float mpValue		= _pairData.mEnergyMax;
		// For example, a max of 150 gives rate 0.5. The root scale x becomes 1.5 times the
		// original, and the back marker moves right by half of mOrgMpLength.
		float rate				= (mpValue - 100f) / 100f;
		float extandLength	= mOrgRootLength * (1f + rate);
		Vector3 v3			= mFixRoot.transform.localScale;
		v3.x					= extandLength;
		mFixRoot.transform.localScale = v3;

		Vector3 v3Mp			= mOrgBackPos;
		v3Mp.x				+= (mOrgMpLength * rate);
		mMaxMP_Back.transform.localPosition = v3Mp;
	}

	public void UpdateMp(PairData _pairData)
	{
	   // Fill fraction of current over max energy. For example, 15 of 100 gives 0.15, which is
	   // below 0.2, so the alarm shows.
	   float rate		         = _pairData.mEnergy/_pairData.mEnergyMax;
       mEnergyBar.Value                 = rate;

       if(rate<0.2f)
       {
           mUIAlream.SetActive(true);
       }
       else
       {
           mUIAlream.SetActive(false);
       }
	}
	
	public void Destory()
	{
		mRoot					= null;
		mEnergyBar				= null;
		mMaxMP_Back				= null;
		mMaxAhcorPoint			= null;
	}
}
