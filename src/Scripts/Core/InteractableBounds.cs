/*
 * Finds which InteractableObject this bounds object belongs to: the inspector value first, then
 * one on the same object, then the nearest one up the parent chain.
 */
using UnityEngine;

public class InteractableBounds : MonoBehaviour
{
    public InteractableObject interactableObject;

    public void Awake()
    {
        if (!interactableObject)
        {
            interactableObject = transform.GetComponent<InteractableObject>();

            if (!interactableObject)
            {
                interactableObject = transform.GetComponentInParent<InteractableObject>();
            }
        }
    }
}
