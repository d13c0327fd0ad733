using UnityEngine;

/* Simple test button for deleting player preferences data. */
public class UIDeleteDataButton : MonoBehaviour 
{
	public void Delete() 
	{
		// This wipes every PlayerPrefs key, not only the save data.
		PlayerPrefs.DeleteAll();
	}
}
