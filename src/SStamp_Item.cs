/*
 * Inspector data for an item: its subtype and one numeric value.
 */
using UnityEngine;

//道具
public class SStamp_Item : SpriteStampBase
{
    public ItemSubType mSubType;
    public float mValue;
}
