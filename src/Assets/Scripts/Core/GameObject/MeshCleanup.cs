/*
 * An empty component with only an empty constructor and no behavior.
 */
using UnityEngine;

public class MeshCleanup : MonoBehaviour
{
    public MeshCleanup()
    {

    }
}
