// Stand-in for NGUI's UIPlaySound (NGUI package): Play hands its clip to NGUITools.PlaySound.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;
    public float pitch = 1f;

    public void Play()
    {
        NGUITools.PlaySound(audioClip, volume, pitch);
    }
}
