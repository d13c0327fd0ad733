using UnityEngine;

// Scrolls the texture along a LineRenderer while move is set, so a tiled line (a snake's body
// segments) looks like it crawls forward; the texture stays where it is while move is off.
[RequireComponent(typeof(LineRenderer))]
public class MovingTileLineRenderer : MonoBehaviour
{
    public bool move;

    // Texture tiles scrolled per second while moving.
    public float speed = 1f;

    LineRenderer _renderer;
    Vector2 _offset;

    void Awake()
    {
        _renderer = GetComponent<LineRenderer>();
        if (_renderer && _renderer.material)
        {
            _offset = _renderer.material.mainTextureOffset;
        }
    }

    void Update()
    {
        if (!move || !_renderer || !_renderer.material)
        {
            return;
        }

        _offset.x = (_offset.x - speed * Time.deltaTime) % 1f;
        _renderer.material.mainTextureOffset = _offset;
    }
}
