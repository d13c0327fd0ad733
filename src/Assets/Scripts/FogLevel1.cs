/*
 * Scales a fog material's alpha by a percentage of the alpha it had at Awake. For example, a
 * starting alpha of 0.8 and a percent of 0.5 give 0.4.
 */
using UnityEngine;

public class FogLevel1 : MonoBehaviour
{
    private float _startingAlpha;
    private MeshRenderer _meshRenderer;

    protected void Awake()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
        _startingAlpha = _meshRenderer.material.color.a;
    }

    public void ChangeAlpha(float percent)
    {
        Color color = _meshRenderer.material.GetColor("_Color");
        // The value is scaled from the stored starting alpha, not the current one, so repeated
        // calls don't compound.
        color.a = _startingAlpha * percent;

        _meshRenderer.material.SetColor("_Color", color);
    }
}
