/*
 * Tracks what a nest holds: a hatchable reference and an occupied flag. SetOccupied records an
 * optional puzzle key in the DLC save data, and BurnUp plays the hatch animation and then removes
 * the nest.
 */
using UnityEngine;

public class Nest : MonoBehaviour {
    [Header("DLC")]
    public string puzzleKey;

	public Feather feather;
    public Feather[] extraFeathers;
	public HatchType hatchType = HatchType.Bird;
    public Transform dropOff;
    public Transform midPoint;
    public bool limitBillboard;

	public int nestID;
	public Hatchable hatchable;
	public bool occupied;

    private Animator _animator;

    void Awake() {
        _animator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Emptiness depends only on the hatchable reference, not on occupied.
    /// </summary>
    public bool IsEmpty() {
        if (hatchable)
            return false;

        return true;
    }

    public void SetOccupied () {
        occupied = true;
        // The key is added and saved only if it is non-empty and not yet recorded, so each key
        // triggers one save.
        if (!string.IsNullOrEmpty(puzzleKey) && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleKey)) {
            SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzleKey);
            SaveGameManager.instance.SaveGameData();
        }
    }
    
    public void BurnUp() {
        // Without an animator nothing happens and the nest is not destroyed.
        if(_animator) {
            _animator.SetTrigger("Hatch");
            // The two-second delay lets the hatch animation play before removal.
            Destroy(gameObject, 2f);
        }
    }
}
