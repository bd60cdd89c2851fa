/*
 * Holds a crystal count and a list of AntiqueData entries for a reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardReturn
{
    //crystal水晶
    public int mCrystal;

    public List<AntiqueData> AntiqueData = new List<AntiqueData>();

    public RewardReturn()
    {

    }

    public void AddAntiqueData(AntiqueData _data)
    {
        
    }
}
