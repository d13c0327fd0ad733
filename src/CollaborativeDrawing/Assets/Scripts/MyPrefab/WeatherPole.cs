/*
 * Gates page fragments behind hits on a pole. Awake locks the fragments; Update fires the Freeze
 * trigger once whenever the pole becomes iced or has no fragments; OnHit thaws it, fires the Hit
 * triggers and counts hits. The third hit unlocks collection.
 */
using UnityEngine;

public class WeatherPole : MonoBehaviour {
    public Transform lickTarget;

    public PageFragments pageFragments;
    public Animator pageDropper;

    public Animator poleAnimator;

    IceableBounds _iceable;
    int _hitCount;

    bool _frozen;

    public int hitCount
    {
        get { return _hitCount; }
    }
    public bool frozen
    {
        get { return _frozen; }
    }

    void Awake()
    {
        _iceable = GetComponentInChildren<IceableBounds>();

        if (pageFragments)
        {
            pageFragments.canCollect = false;
        }
    }

    void Update()
    {
        if (!_frozen)
        {
            if ((_iceable && _iceable.iced) || !pageFragments)
            {
                _frozen = true;
                poleAnimator.SetTrigger("Freeze");
            }
        }
    }

    public void OnHit()
    {
        if (pageDropper)
        {
            pageDropper.SetTrigger("Hit");
        }

        // The hit count is never reset, so every hit from the third on keeps canCollect true.
        _hitCount ++;

        _iceable.iced = false;
        _frozen = false;
        poleAnimator.SetTrigger("Hit");

        if (pageFragments && _hitCount >= 3)
        {
            pageFragments.canCollect = true;
        }
    }
}
