/*
 * Freezes game time while the Steam overlay is open and restores it when the overlay closes.
 * Nothing is registered when SteamManager failed to initialize.
 */
using UnityEngine;
using Steamworks;

public class SteamPause : MonoBehaviour
{
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

    private float _lastTimeScale;

    private void Start()
    {
        if (!SteamManager.Initialized)
            return;

        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        if (pCallback.m_bActive != 0)
        {
            // Remembering the old scale means closing the overlay restores, say, 0.5 rather than
            // forcing 1.
            _lastTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = _lastTimeScale;
        }
    }
}
