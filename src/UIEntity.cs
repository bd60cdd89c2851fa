/*
 * A UI sprite whose root is shown or hidden on demand. Its tk2dUILayout, picked up in Create, can
 * be widened around its center.
 */
using UnityEngine;

public class UIEntity : SpriteBase 
{
	public eUIType mType;
	
	private tk2dUILayout mUILayout;
	
	public UIEntity(eUIType _type): base(eSpriteType.UI)
	{
		mType = _type;
	}
	
	public virtual void OnShow()
	{
		mRoot.SetActive(true);
	}
	public virtual void OnHide()
	{
		mRoot.SetActive(false);
	}
	//计算layout界面的宽度
	public void SetLayoutWidth(float _beilu)
	{	
		//如果布局不存在，则退出
		if(mUILayout == null)
		{
			return;
		} 
		
		// Scales the current bounds, so calls compound. Width 100 from x 0 with factor 1.5 becomes
		// -25 to 125, and a second 1.5 call makes it 225 wide.
		Vector3 originMin = mUILayout.GetMinBounds();
		Vector3 originMax = mUILayout.GetMaxBounds();
		
		Vector3 originCenter = (originMin + originMax)*0.5f;
		
		float orgWidth = originMax.x - originMin.x;
		float orgHeight = originMax.y - originMin.y;
		
		// The center and height are kept, and both corners take the original min z.
		Vector3 newMin = new Vector3(originCenter.x - orgWidth*0.5f*_beilu,originCenter.y - orgHeight*0.5f,originMin.z);
		
		Vector3 newMax = new Vector3(originCenter.x + orgWidth*0.5f*_beilu,originCenter.y + orgHeight*0.5f,originMin.z);
		mUILayout.SetBounds(newMin,newMax);
		
	}
	//创建UI的布局
	public override void Create(GameObject _root)
	{
		base.Create(_root);
		// Until this runs, or after Destory, SetLayoutWidth does nothing.
		mUILayout 	= _root.GetComponent<tk2dUILayout>();
	}
	

	public override void Destory ()
	{
		base.Destory ();
		mUILayout = null;
		
	}
}
