/*
 * Fades every renderer under this object by how far the player is along the z axis from the
 * object's z plus centerOffset. Start gathers the child renderers plus those listed in
 * disabledRenderers into one list, then may switch the component off until Enable is called. Each
 * LateUpdate turns the z distance into a target alpha and moves each material's alpha toward it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeByPlayerPos : MonoBehaviour
{
    public float minAlpha = 0.33f;
    public float maxAlpha = 1f;
    public float minOpaqueDistance = 40f;
    private List<Renderer> _renderers;
    [Tooltip("A list of renderers attached to disabled gameObjects that GetComponentsInChildren won't catch")]
    public List<Renderer> disabledRenderers;
    public float centerOffset;
    public bool ignoreNegativeDelta;
    public string requiredPuzzleCompletion;
    private float _lastAlpha;
    private float _targetAlpha;

    void Start()
    {
        _renderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
        _renderers.AddRange(disabledRenderers);
        disabledRenderers.Clear();
        // In DLC play with a required puzzle key that is not yet completed, the fade stays off
        // until Enable runs.
        if (DLCManager.instance.isDLC && !string.IsNullOrEmpty(requiredPuzzleCompletion) && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(requiredPuzzleCompletion))
        {
            enabled = false;
        }
    }

    public void Enable()
    {
        enabled = true;
    }

    void LateUpdate()
    {
        float distance = Player.instance.transform.position.z - (transform.position.z + centerOffset);
        // Setting distance to minOpaqueDistance gives a ratio of 1, so once the player is behind
        // the offset centre the target is simply maxAlpha when this flag is set.
        if (distance < 0f && ignoreNegativeDelta)
        {
            distance = minOpaqueDistance;
        }
        // With minOpaqueDistance 40, a player 20 units away gives 0.5, while 10 units gives 0.25,
        // which is clamped up to minAlpha 0.33.
        _targetAlpha = Mathf.Clamp(Mathf.Abs(distance / minOpaqueDistance), minAlpha, maxAlpha);
        // The first renderer's material alpha is read here, so the list needs at least one entry.
        if (_lastAlpha != _targetAlpha || _lastAlpha != _renderers[0].material.color.a)
        {
            for (int i = 0; i < _renderers.Count; i++)
            {
                Renderer renderer = _renderers[i];
                if (renderer)
                {
                    for (int j = 0; j < renderer.materials.Length; j++)
                    {
                        Material material = renderer.materials[j];
                        Color color;
                        if (material.HasProperty("_Color"))
                        {
                            color = material.color;
                            float delta = _targetAlpha - color.a;
                            // Within 0.1 of the target, alpha snaps to it; otherwise it moves by
                            // Time.deltaTime per frame, which is one alpha unit per second.
                            if (Mathf.Abs(delta) < 0.1f)
                            {
                                color.a = _targetAlpha;
                            }
                            else
                            {
                                color.a = color.a + Time.deltaTime * Mathf.Sign(delta);
                            }
                            _lastAlpha = color.a;
                            material.color = color;
                        }
                    }
                }
            }
        }
    }
}
