/*
 * Reads and writes integers in Unity PlayerPrefs, using the ePrefsKey member's name as the storage
 * key.
 */
using UnityEngine;

//存储数据的方法
public class PlayerPrefsTool
{
    public static int GetData(ePrefsKey _ket, int _defult = 0)
    {
        int getValue = PlayerPrefs.GetInt(_ket.ToString(), _defult);
        return getValue;
    }
    public static void SetData(ePrefsKey _ket, int _value)
    {
        PlayerPrefs.SetInt(_ket.ToString(), _value);
    }
}
