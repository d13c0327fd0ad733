using UnityEngine;

/**
 * The area the flames of a flame rock or fire column reach: a player trigger that the rock switches on while it attacks
 */
public class FlamerockAttackTrigger : PlayerTrigger
{
	//	Flames on: a player in the area gets burnt
	public void On()
	{
		collider.enabled = true;
	}

	//	Flames off: nobody is burnt
	public void Off()
	{
		collider.enabled = false;
		playerIsPresent = false;
	}
}
