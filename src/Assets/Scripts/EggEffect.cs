/*
 * Handles an egg drawing touching something. An interactable that accepts the egg consumes the
 * contact; otherwise, an enabled, unoccupied Nest-tagged object binds the egg to that nest.
 */
using UnityEngine;

public class EggEffect : MonoBehaviour
{
	public EggDrawing egg;

	public Nest eggNest;

	private bool _eggDetected;

	private void OnTriggerStay(Collider other)
	{
		GenericInteractable interactable = other.GetComponent<GenericInteractable>();
		if (interactable && interactable.Interact(DrawingType.Egg, base.gameObject))
		{
			return;
		}
		if (!egg.inNest && !egg.inFullNest && other.tag == "Nest")
		{
			eggNest = other.GetComponent<Nest>();
			if (!eggNest.enabled || eggNest.occupied)
			{
				return;
			}
			// FatBird nests are not marked occupied here, so they stay open to more eggs.
			if (eggNest.hatchType != HatchType.FatBird)
			{
				eggNest.SetOccupied();
			}
			egg.nest = eggNest;
			// An empty nest gives the egg the nest's hatch type. Otherwise the egg is only flagged
			// as in a full nest.
			if (eggNest.IsEmpty())
			{
				egg.inNest = true;
				egg.hatchType = eggNest.hatchType;
			}
			else
			{
				egg.inFullNest = true;
			}
		}
	}
}
