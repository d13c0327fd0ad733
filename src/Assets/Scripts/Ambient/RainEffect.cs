/*
 * Rains on everything inside this trigger on every physics step. Tagged trees are rained once
 * through their parent DeadTree. Other colliders are offered a Rain interaction first and fall
 * back to Rainable when none exists or it declines.
 */
using UnityEngine;

public class RainEffect : MonoBehaviour 
{
    private void OnTriggerStay(Collider collider)
    {
        switch (collider.tag)
        {
            case "Tree":
                DeadTree tree = collider.GetComponentInParent<DeadTree>();
                if (!tree.hasBeenRained)
                    tree.OnRain();
                break;
            default:
                GenericInteractable i = collider.GetComponent<GenericInteractable>();
                if (!i || !i.Interact(DrawingType.Rain, gameObject))
                {
                    Rainable r = collider.GetComponent<Rainable>();
                    if (r)
                        r.OnRain();
                }
                break;
        }

    }
}
