/*
 * A skull that spits out a held collectible once destroyed. Awake makes the collectible
 * uncollectable and records a path 12 units along x. After death, Update waits 0.75 s and moves
 * the item along an arc for 0.65 s. The item then becomes collectable again.
 */
using UnityEngine;

public class ChoppableSnakeSkull : InteractableDestructable
{
    public Collectible collectible;

    public Collider clickBounds;

    public Animator skullAnimator;

    private bool _spitPuzzle;

    private float _itemSpitTimer;

    private Vector3 _itemStart;

    private Vector3 _itemEnd;

    private float _itemSpitTime = 0.65f;

    private float _itemSpitDelay = 0.75f;

    private void Awake()
    {
        if (collectible)
        {
            collectible.canCollect = false;
            collectible.collider.enabled = false;
            _itemStart = collectible.transform.position;
            _itemEnd = _itemStart;
            _itemEnd.x += 12f;
        }
    }

    public override void OnDeath()
    {
        base.OnDeath();
        clickBounds.enabled = false;
        if (collectible)
        {
            _itemSpitTimer = 0f;
            _spitPuzzle = true;
        }
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
        skullAnimator.SetTrigger("Hit");
    }

    public override void Update()
    {
        base.Update();
        if (_spitPuzzle && collectible)
        {
            _itemSpitTimer += Time.deltaTime;
            if (_itemSpitTimer > _itemSpitDelay)
            {
                // The arc centre sits one unit below the midpoint of the path. For example, a
                // start of (0,0,0) gives an end of (12,0,0), a centre of (6,-1,0) and offsets of
                // (-6,1,0) and (6,1,0). Halfway through, Slerp yields about (0,6.08,0), so the
                // item peaks about 5 units above its start height.
                Vector3 arcCentre = (_itemStart + _itemEnd) * 0.5f;
                arcCentre -= Vector3.up;
                Vector3 fromStart = _itemStart - arcCentre;
                Vector3 toEnd = _itemEnd - arcCentre;
                // The fraction passes 1 on the final frame; Vector3.Slerp clamps it, so the item
                // lands on the end point.
                collectible.transform.position = Vector3.Slerp(fromStart, toEnd, (_itemSpitTimer - _itemSpitDelay) / _itemSpitTime);
                collectible.transform.position += arcCentre;
                if (_itemSpitTimer > _itemSpitTime + _itemSpitDelay)
                {
                    collectible.canCollect = true;
                    collectible.collider.enabled = true;
                    _spitPuzzle = false;
                }
            }
        }
    }
}
