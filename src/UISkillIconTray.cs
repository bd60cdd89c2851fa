/*
 * Wraps one sprite used as a skill icon. Init caches the sprite, and SetData shows the icon and
 * picks the sprite named after the skill.
 */
using UnityEngine;

/// <summary>
/// 技能头像
/// </summary>
public class UISkillIconTray
{

	public GameObject			mRoot;
	protected tk2dSprite 		mIcon;
	public SkillExecuterBase	mSkillExecuter;

	protected Vector3			mNowPos;

	public UISkillIconTray()
	{
	}

	public void Init(GameObject _root)
	{
		mRoot					= _root;
		mIcon					= mRoot.GetComponent<tk2dSprite>();
	}

	public void SetData(SkillExecuterBase _base)
	{
		SetVisible(true);
		mSkillExecuter			= _base;
		// The sprite name is the decimal integer value of mSkillEnum, so an enum value of 3
		// selects sprite "3".
		mIcon.SetSprite(((int)mSkillExecuter.mSkillEnum).ToString());
	}

	public void SetVisible(bool _visible)
	{
		mIcon.gameObject.SetActive(_visible);
	}

	public void SetPos(Vector3 _pos)
	{
		mNowPos					= _pos;
		mRoot.transform.localPosition	= mNowPos;
	}
	
	public void Destiny()
	{
	
	}
}
