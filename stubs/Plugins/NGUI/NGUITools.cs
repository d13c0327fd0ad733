// Stand-in for NGUI's NGUITools (NGUI package): AddChild really creates the child; PlaySound plays nothing.
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab as a child of parent, at the parent's origin, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // No audio is played; NGUI returns the source that played the clip, here none.
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        return null;
    }
}
