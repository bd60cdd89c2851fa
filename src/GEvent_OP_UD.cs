using UnityEngine;

//上下操作：mState 1 操作中 0 结束；mUD 0 上 1 下 小于0 按比例mValue
[EventClass]
public class GEvent_OP_UD
{
	public int mState;
	public int mUD;
	public float mValue;
}
