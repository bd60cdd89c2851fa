/*
 * Skill tray subclass that defers to its base for setup, clicks and skill group, and adds two
 * setters that write the remaining amount and gold as text.
 */
using UnityEngine;

public class UI_SkillChangeTray : UI_SkillBaseTray
{

	public UI_SkillChangeTray()
		: base()
	{
	}

	public override void Init(GameObject _root, SellSkillClickCallBack _callback)
	{
		base.Init(_root,_callback);
	}

	public override void ButtonClick()
	{
		base.ButtonClick();
	}

	public override void SetSkillGroup(SkillGroupTray _skillgroup)
	{
		base.SetSkillGroup(_skillgroup);
	}

	public void SetLeft(int _left)
	{
		// Adding string.Empty turns the int into its decimal text, so 7 displays as "7".
		mTextAmount.text			= _left + string.Empty;
	}

	public void SetGlod(int _gold)
	{
		mTextGold.text				= _gold + string.Empty; 
	}

	public override void Destory()
	{
		base.Destory();
	}

}
