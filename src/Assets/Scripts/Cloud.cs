/*
 * Drifts a cloud sprite across the XZ plane, wrapping it inside a rectangle, and shrinks and fades
 * it as a progress value rises. Start captures the original scale and color. SetFadeProgress turns
 * the progress into a target scale and color. Update then blends from the look at the time of that
 * call to the target over fadeTime.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    /// <summary>
    /// The x component moves along world X and the y component along world Z, in units per second
    /// because Update scales it by Time.deltaTime.
    /// </summary>
    public Vector2 speed;
    /// <summary>
    /// x and width limit world X; y and height limit world Z.
    /// </summary>
    public Rect bounds;
    public float fadeLimit = 0.25f;
    public float fadeExaggerate = 0.25f;
    public float fadeExaggerateAmount = 2f;
    public float fadeSpeed;

    public float fadeTime = 1f;

    private Vector3 _origScale;
    private float _fadeProgress;
    private Color _origColor;
    private Color _fadeColor;
    private bool _fading;
    private float _fadeTimer;
    private SpriteRenderer _sprite;
    private Vector3 _lastScale;
    private Color _lastColor;
    private Vector3 _newScale;
    private Color _newColor;

    void Start()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _origScale = transform.localScale;

        _origColor = _sprite.color;
        _fadeColor = new Color(_origColor.r, _origColor.g, _origColor.b, 0f);
    }

    void Update()
    {
        transform.position += new Vector3(speed.x, 0f, speed.y) * Time.deltaTime;

        // Wrapping shifts the cloud by one full width. With bounds.x = -50 and width = 100, a
        // cloud at x = -51 jumps to 49.
        if (transform.position.x < bounds.x)
        {
            transform.position += new Vector3(bounds.width, 0f, 0f);
        }

        if (transform.position.x > bounds.x + bounds.width)
        {
            transform.position -= new Vector3(bounds.width, 0f, 0f);
        }

        if (transform.position.z < bounds.y)
        {
            transform.position += new Vector3(0f, 0f, bounds.height);
        }

        if (transform.position.z > bounds.y + bounds.height)
        {
            transform.position -= new Vector3(0f, 0f, bounds.height);
        }

        if (_fading)
        {
            // This is the fraction of the fade that has elapsed. Once it reaches 1 the blend lands
            // on the target and the fade stops.
            float beginningDieTimeTime = _fadeTimer / fadeTime;

            transform.localScale = Vector3.Lerp(_lastScale, _newScale, beginningDieTimeTime);
            _sprite.color = Color.Lerp(_lastColor, _newColor, beginningDieTimeTime);

            if (beginningDieTimeTime >= 1f)
            {
                _fadeTimer = 0f;
                _fading = false;
            }
            else
            {
                _fadeTimer += Time.deltaTime;
            }
        }
    }

    public void SetFadeProgress(float p)
    {
        // Below fadeExaggerate the progress is multiplied, so early values count for more. With
        // the defaults, 0.1 maps to 0.2.
        if (p < fadeExaggerate)
        {
            _fadeProgress = p * fadeExaggerateAmount;
        }
        else if (p >= 1f)
        {
            _fadeProgress = 1f;
        }
        else
        {
            // The rest of the range is stretched linearly from breaker up to 1. With the defaults
            // breaker is 0.5, so p = 0.5 maps to 0.5 + 0.25/0.75 × 0.5 ≈ 0.67.
            float breaker = fadeExaggerate * fadeExaggerateAmount;
            _fadeProgress = Mathf.Clamp(breaker + (p - fadeExaggerate) / (1f - fadeExaggerate) * (1f - breaker), 0f, 1f);
        }

        _fading = true;
        // The blend starts from the current look, so a new target continues from wherever the
        // cloud already is rather than from its original look.
        _lastScale = transform.localScale;

        // Until Start has cached the sprite, the previous color is kept.
        if(_sprite)
            _lastColor = _sprite.color;
        
        _newScale = Vector3.Lerp(_origScale, Vector3.zero, _fadeProgress);
        _newColor = Color.Lerp(_origColor, _fadeColor, _fadeProgress);
    }
}
