/*
 * Per-run bonus values for crystal score, challenge, crystal box and rune stone. The constructor
 * leaves every field at zero, and only Reset sets the starting values.
 */
using UnityEngine;

public class GameAdditionData
{
	/// <summary>
	/// 获得水晶书加成
	/// </summary>
	public int mCrystalScore;
	/// <summary>
	/// 获得水晶果加成
	/// </summary>
	public int mAdvancedCrystalScore;

	public float mChallengeAddScore;
	public float mChallengeAdditionRate;

	public float mCrystalBoxAdd;

	public float mRuneStoneAddition;

	public GameAdditionData()
	{

	}


	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		mCrystalScore = 10;
		mAdvancedCrystalScore = 50;
		mChallengeAddScore = 0;
		mChallengeAdditionRate = 0;
		mCrystalBoxAdd = 1;
		mRuneStoneAddition = 1.0f;
	}
}
