/*
 * Cycles the goblin's costume pieces, also in the editor: each Change method steps a piece's index
 * and leaves only the matching child of that piece's transform active, and ToggleVNeck flips a
 * single object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GoblinkWardrobe : MonoBehaviour
{
	private int _helmetStudIndex;
	public Transform helmetStud;
	
	private int _hornLeftIndex;
	public Transform hornLeft;
	
	private int _hornRightIndex;
	public Transform hornRight;
	
	private int _pauldronLeftIndex;
	public Transform pauldronLeft;
	
	private int _pauldronRightIndex;
	public Transform pauldronRight;
	
	private int _tunicIndex;
	public Transform tunic;

	public GameObject vNeck;
	
	private int _weaponIndex;
	public Transform weapon;

	public void ChangeHelmetStud()
    {
	    // The index wraps round, so with three children it goes 0, 1, 2, 0; a transform with no
	    // children would divide by zero. Indices start at 0 whatever child the scene shows, so the
	    // first call shows child 1.
	    _helmetStudIndex = (_helmetStudIndex + 1) % helmetStud.childCount;

	    for (int h = 0; h < helmetStud.childCount; h++)
	    {
	        helmetStud.GetChild(h).gameObject.SetActive(h == _helmetStudIndex);
	    }
	}

	public void ChangeHorns()
	{
		// Both horns step together, but each wraps by its own child count.
		_hornLeftIndex = (_hornLeftIndex + 1) % hornLeft.childCount;
		_hornRightIndex = (_hornRightIndex + 1) % hornRight.childCount;

		for (int h = 0; h < hornLeft.childCount; h++)
		{
			hornLeft.GetChild(h).gameObject.SetActive(h == _hornLeftIndex);
		}
		for (int h = 0; h < hornRight.childCount; h++)
		{
			hornRight.GetChild(h).gameObject.SetActive(h == _hornRightIndex);
		}
	}

    public void ChangePauldrons()
    {
	    _pauldronLeftIndex = (_pauldronLeftIndex + 1) % pauldronLeft.childCount;
	    _pauldronRightIndex = (_pauldronRightIndex + 1) % pauldronRight.childCount;

        for (int p = 0; p < pauldronLeft.childCount; p++)
        {
            pauldronLeft.GetChild(p).gameObject.SetActive(p == _pauldronLeftIndex);
        }
        for (int p = 0; p < pauldronRight.childCount; p++)
        {
            pauldronRight.GetChild(p).gameObject.SetActive(p == _pauldronRightIndex);
        }
    }

    public void ChangeTunic()
    {
	    _tunicIndex = (_tunicIndex+1) % tunic.childCount;

	    for (int t = 0; t < tunic.childCount; t++)
	    {
	        tunic.GetChild(t).gameObject.SetActive(t == _tunicIndex);
	    }
	}

    public void ToggleVNeck()
	{
		vNeck.SetActive(!vNeck.activeInHierarchy);
	}

    public void ChangeWeapon()
	{
		// Uses the same cycling as the other pieces, so the first call after loading shows the
		// second weapon.
		_weaponIndex = (_weaponIndex+1) % weapon.childCount;

		for (int w = 0; w < weapon.childCount; w++)
		{
		    weapon.GetChild(w).gameObject.SetActive(w == _weaponIndex);
		}
    }
}
