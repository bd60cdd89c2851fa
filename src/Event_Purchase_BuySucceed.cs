/*
 * Class tagged EventClass that carries one eStoreCommodity value in mStoreCommodity.
 */
using UnityEngine;


[EventClass]
public class Event_Purchase_BuySucceed 
{
	public eStoreCommodity mStoreCommodity;
}
