/*
 * Class tagged EventClass that carries a single ItemSubType value in mItemType.
 */
using UnityEngine;

[EventClass]
public class Event_Item_TakeItem 
{
	//专门包含药水和巧克力的类型
	public ItemSubType mItemType;
}
