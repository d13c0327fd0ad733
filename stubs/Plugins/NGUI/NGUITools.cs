// Stand-in for NGUI's NGUITools (NGUI package): AddChild really creates the child; PlaySound hands the clip to an AudioSource.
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

    // As NGUI: a clip loud enough is played once by an AudioSource on the scene's listener (else the main camera);
    // returns that source, or null when nothing was played.
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        if (clip == null || volume <= 0.01f) return null;
        AudioListener listener = Object.FindObjectOfType<AudioListener>();
        GameObject go = listener != null ? listener.gameObject : Camera.main != null ? Camera.main.gameObject : null;
        if (go == null) return null;
        AudioSource source = go.GetComponent<AudioSource>();
        if (source == null) source = go.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
        return source;
    }
}
