/*
 * Holds static difficulty curves keyed by loop count, run speed or NPC number. Several grow
 * linearly with the loop, and some are capped.
 */
using UnityEngine;
public class LoopCount
{
	public static int GetMaxNormalSection(int _loop)
	{
		// Integer division adds one section every three loops: loop 7 gives 3 + 2 = 5.
		return 3 + _loop / 3;
	}

	public static int GetMaxGoldSection(int _loop)
	{
		// Loop 45 gives 1 + 2 = 3.
		return 1 + _loop / 20;
	}

    public static float GetRunSpeed(int _loop)
    {
        // The speed reaches the 800 cap at loop 40.
        float rs = 400 + _loop * 10;
        if (rs > 800)
        {
            rs = 800;
        }
        return rs;
    }
    public static float GetAddSpeed(float _runspeed)
    {
        return _runspeed * 4;
    }

    public static float GetAddRange(int _npcnumber)
    {
        float rs = 100;
        // NPC counts 3 to 6 map to 150, 130, 110 and 90; any other count keeps 100.
        switch (_npcnumber)
        {
            case 3: rs = 150; break;
            case 4: rs = 130; break;
            case 5: rs = 110; break;
            case 6: rs = 90; break;
        }
        return rs;
    }

    public static float GetGoldGrowth(int _loop)
    {
        return _loop * 0.1f;
    }
    public static float GetSpceilNPCEyeAddRange(int _loop)
    {
        // Loop 40 already reaches the 800 cap.
        float rs = _loop * 20.0f;
        if (rs >=800)
        {
            rs = 800;
        }
        return rs;
    }
    public static int GetNPCAmount(float _runspeed)
    {
        // Below 500 gives 3 and every later branch gives 4: loop 10 has speed 500, so it gets 4
        // NPCs.
        if (_runspeed < 500)
        {
            return 3;
        }
        else if (_runspeed < 600)
        {
            return 4;
        }
        else if (_runspeed < 800)
        {
            return 4;
        }
        else
        {
            return 4;
        }
    }

    public static int GetSpecialNPCAmount(int _npcnumber)
    {
        // 3 to 6 NPCs give 0 to 3; any other number gives 0.
        switch (_npcnumber)
        {
            case 3: return 0;
            case 4: return 1;
            case 5: return 2;
            case 6: return 3;
            default: return 0;
        }
    }

    public static int GetBarrierAmount(int _npcnumber)
    {
        switch (_npcnumber)
        {
            case 3: return 0;
            case 4: return 1;
            case 5: return 2;
            case 6: return 3;
            default: return 0;
        }
    }

    public static float GetBarrierProbability(int _loop)
    {
        return _loop * 0.01f;
    }
    public static float GetGoldBagGrowth(int _loop)
    {
        return _loop * 0.1f;
    }
    public static float GetPoliceProbability(int _loop)
    {
        // Capped at 0.5 from loop 50 on.
        float rs = _loop * 0.01f;
        if (rs > 0.5f)
        { 
            rs = 0.5f; 
        }
        return rs;
    }
}
