// Stand-in for NGUI's UITweener (NGUI package): a tween that really runs over frames in the engine's time (unscaled when ignoreTimeScale),
// moving tweenFactor towards 1 (forward) or 0 (reverse), setting its value each frame and running onFinished when a Once tween ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _factor;
    private float _direction = 1f;
    private bool _started;
    private float _delayLeft;

    public float tweenFactor
    {
        get { return _factor; }
        set { _factor = Mathf.Clamp01(value); }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Back to the start of the current direction (0 forward, 1 reverse), with the delay to wait again.
    public void ResetToBeginning()
    {
        _started = false;
        _factor = _direction < 0f ? 1f : 0f;
        Sample(_factor);
    }

    private void Play(bool forward)
    {
        _direction = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            _started = false;
        }
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!_started)
        {
            _started = true;
            _delayLeft = delay;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= delta;
            if (_delayLeft > 0f) return;
            delta = -_delayLeft;
            _delayLeft = 0f;
        }

        _factor += (duration > 0f ? delta / duration : 1f) * _direction;

        if (style == Style.Loop)
        {
            if (_factor > 1f || _factor < 0f) _factor -= Mathf.Floor(_factor);
        }
        else if (style == Style.PingPong)
        {
            if (_factor > 1f)
            {
                _factor = 2f - _factor;
                _direction = -_direction;
            }
            else if (_factor < 0f)
            {
                _factor = -_factor;
                _direction = -_direction;
            }
            _factor = Mathf.Clamp01(_factor);
        }

        bool finished = style == Style.Once && (_direction > 0f ? _factor >= 1f : _factor <= 0f);
        if (finished)
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(_factor);
        }
    }

    private void Sample(float factor)
    {
        OnUpdate(Ease(factor));
    }

    private float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
            case Method.EaseOut:
                return Mathf.Sin(0.5f * Mathf.PI * f);
            case Method.EaseInOut:
                return f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
            default:
                return f;
        }
    }

    // Sets the tweened value for the eased factor (0 = from, 1 = to).
    protected abstract void OnUpdate(float factor);
}
