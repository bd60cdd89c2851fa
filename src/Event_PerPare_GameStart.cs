using UnityEngine;

/// <summary>
/// 准备界面的开始游戏
/// </summary>
[EventClass]
public class Event_PerPare_GameStart 
{
}
