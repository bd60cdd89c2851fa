using UnityEngine;

[EventClass]
public class GEvent_LoadGame_End 
{
	//0 表示 读取游戏失败， 1表示读成功
	public int mState;
}
