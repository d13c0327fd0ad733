/*
 * Replace finds MeshFilters whose shared mesh is toReplace and points them at replaceWith.
 */
using UnityEngine;

public class MeshReassign : MonoBehaviour
{
    public Mesh toReplace;
    public Mesh replaceWith;

    public MeshReassign()
    {
    }

    public void Replace()
    {
        // FindObjectsOfType returns only active objects, so filters on inactive objects are left
        // unchanged.
        MeshFilter[] meshFilters = Object.FindObjectsOfType<MeshFilter>();
        foreach(MeshFilter mf in meshFilters)
        {
            if(mf.sharedMesh == toReplace)
            {
                Debug.Log("Replaced a mesh!");
                mf.sharedMesh = replaceWith;
            }
        }
    }
}
