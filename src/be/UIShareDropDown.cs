/*
 * Declares a UIDropDown subclass that adds no members of its own.
 */
using UnityEngine;


public class UIShareDropDown : UIDropDown {
	
}
