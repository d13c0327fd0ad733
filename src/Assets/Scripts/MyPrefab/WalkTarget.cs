/*
 * Exposes the most recently awakened instance through a static field, cleared again in OnDestroy.
 */
using UnityEngine;

public class WalkTarget : MonoBehaviour
{
    public static WalkTarget instance;
    public AudioClip sound;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
