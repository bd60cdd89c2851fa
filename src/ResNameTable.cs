/*
 * Holds Resources-relative path constants for configs, roles, shared prefabs, maps, scenes and UI,
 * plus static name lists for sounds and section scenes that stay empty until FillName runs.
 * FillName rebuilds each list: sound paths come from the names of the eSoundPlay enum, and section
 * names come from numbering a prefix through FillSection.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 资源名表
/// 资源名即资源在Resources下的路径，段落资源名即段落场景名
/// </summary>
public class ResNameTable
{
    //配置表
    public const string Config_Config_Condition = "Config/Config_Condition";
    public const string Config_Config_Mission = "Config/Config_Mission";
    public const string Config_Config_Skill = "Config/Config_Skill";
    public const string Config_Config_Difficulty = "Config/Config_Difficulty";

    //角色
    public const string Role_Prefab_MainRoleM = "Role/MainRoleM";
    public const string Role_Prefab_MainRoleW = "Role/MainRoleW";
    public const string Role_Prefab_PlayerPair = "Role/PlayerPair";

    //公用
    public const string Animation_Prefab_SampleData = "Animation/SampleData";
    public const string Effect_Prefab_EftCommon = "Effect/EftCommon";
    public const string Stuff_Prefab_CommonStuff = "Stuff/CommonStuff";
    public const string Matrial_Prefab_MaterialMap = "Matrial/MaterialMap";

    //地图
    public const string Map_Prefab_Section_Guide = "Map/Section_Guide";
    public const string Map_Prefab_Section_Lv1 = "Map/Section_Lv1";
    public const string Map_Prefab_Section_Lv2 = "Map/Section_Lv2";
    public const string Map_Prefab_Section_Lv3 = "Map/Section_Lv3";

    //场景
    public const string Scene_Prefab_StartSceneRes = "Scene/StartSceneRes";
    public const string Scene_Prefab_PrepareMapRes = "Scene/PrepareMapRes";

    //UI
    public const string UI_Prefab_GameUIRes = "UI/GameUIRes";
    public const string UI_Prefab_UI_Guide = "UI/UI_Guide";
    public const string UI_Prefab_UI_GuideMut = "UI/UI_GuideMut";

    //声音
    public static List<string> mG_Music = new List<string>();
    public static List<string> mG_Audio = new List<string>();

    //段落场景
    public static List<string> mS_Guide = new List<string>();
    public static List<string> mS_NormalL1 = new List<string>();
    public static List<string> mS_NormalL2 = new List<string>();
    public static List<string> mS_NormalL3 = new List<string>();
    public static List<string> mS_FlyL1 = new List<string>();
    public static List<string> mS_FlyL2 = new List<string>();
    public static List<string> mS_FlyL3 = new List<string>();
    public static List<string> mS_BossL1 = new List<string>();
    public static List<string> mS_BossL2 = new List<string>();
    public static List<string> mS_BossL3 = new List<string>();

    public static void FillName()
    {
        //每个声音一个预设，背景音乐以music_开头
        mG_Music.Clear();
        mG_Audio.Clear();
        string[] tSounds = Enum.GetNames(typeof(eSoundPlay));
        for (int i = 0; i < tSounds.Length; i++)
        {
            // This is a case-sensitive prefix test: a member named music_A becomes
            // Sound/Music/music_A, and any other name goes under Sound/Audio/.
            if (tSounds[i].StartsWith("music_"))
                mG_Music.Add("Sound/Music/" + tSounds[i]);
            else
                mG_Audio.Add("Sound/Audio/" + tSounds[i]);
        }

        // The counts give three guide sections, then four normal, three fly and one boss section
        // per level, for example Section_Guide_1 to Section_Guide_3 and only Section_Boss_L1_1.
        FillSection(mS_Guide, "Section_Guide_", 3);
        FillSection(mS_NormalL1, "Section_Normal_L1_", 4);
        FillSection(mS_NormalL2, "Section_Normal_L2_", 4);
        FillSection(mS_NormalL3, "Section_Normal_L3_", 4);
        FillSection(mS_FlyL1, "Section_Fly_L1_", 3);
        FillSection(mS_FlyL2, "Section_Fly_L2_", 3);
        FillSection(mS_FlyL3, "Section_Fly_L3_", 3);
        FillSection(mS_BossL1, "Section_Boss_L1_", 1);
        FillSection(mS_BossL2, "Section_Boss_L2_", 1);
        FillSection(mS_BossL3, "Section_Boss_L3_", 1);
    }

    private static void FillSection(List<string> _list, string _head, int _count)
    {
        _list.Clear();
        // Numbering starts at 1, so _count 4 yields suffixes 1 to 4 and _count 0 leaves the list
        // empty.
        for (int i = 1; i <= _count; i++)
            _list.Add(_head + i);
    }
}
