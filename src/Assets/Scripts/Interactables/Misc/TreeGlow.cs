/*
 * Scales a glow object toward a target size over time and, when removeInkWhileMoving is set,
 * leaves behind copies wherever it moves over ink. Grow sets the start scale, target and duration;
 * Update lerps toward the target, then clears it and asks Liquids to update its bounds.
 */
using UnityEngine;

public class TreeGlow : MonoBehaviour
{
    public float scaleMod = 1;
    public bool testTargetHasValue;
    public Vector3? targetScale;
    public float growCounter;
    public float growTime;
    public bool removeInkWhileMoving;

    [HideInInspector]
    public bool forceCacheUpdate;

    private float _glow;
    public float glow
    {
        get { return _glow; }
    }

    private Vector3 _originalScale;
    private Vector3 _lastPos;
    private float _moveDelta = 5.25f;

    private Collider _collider;


    void Start()
    {
        _lastPos = transform.position;
        _collider = GetComponent<Collider>();
    }

    void Update()
    {
        testTargetHasValue = targetScale.HasValue;

        if (targetScale.HasValue)
        {
            if (growCounter <= growTime)
            {
                growCounter += Time.deltaTime;
                // Vector3.Lerp clamps the ratio, so a final step past growTime lands exactly on
                // the target.
                transform.localScale = Vector3.Lerp(_originalScale, targetScale.Value, growCounter / growTime);
            }
            else
            {
                targetScale = null;
                Liquids.instance.RequestBoundsUpdate(0, removeInkWhileMoving || forceCacheUpdate);
            }
        }

        if (removeInkWhileMoving && Vector3.Distance(transform.position, _lastPos) > _moveDelta)
        {
            _lastPos = transform.position;

            if(Liquids.instance.IsInkRadius(transform.position, _collider.bounds.extents.x + 1f, 0.7f, false))
            {
                // Spawns a static copy without collider, rigidbody or InkDestroy, starting midway
                // between the original and current scale and growing to the current world scale in
                // half the time.
                TreeGlow newGlow = ((Transform)Instantiate(transform, transform.position, transform.rotation)).GetComponent<TreeGlow>();

                Destroy(newGlow.GetComponent<InkDestroy>());
                Destroy(newGlow.GetComponent<Collider>());
                Destroy(newGlow.GetComponent<Rigidbody>());

                newGlow.forceCacheUpdate = true;
                newGlow.removeInkWhileMoving = false;

                newGlow.transform.localScale = Vector3.Lerp(_originalScale, transform.localScale, 0.5f);

                newGlow._originalScale = newGlow.transform.localScale;
                newGlow.growTime = growTime / 2f;
                newGlow.growCounter = 0f;
                newGlow.targetScale = transform.lossyScale;
                Liquids.instance.RequestBoundsUpdate(0, true);
            }
        }
    }

    public void Grow(float scale)
    {
        _glow = scale;

        gameObject.SetActive(true);

        _originalScale = transform.localScale;
        targetScale = new Vector3(scale, scale, 1) * scaleMod;

        growCounter = 0;
        // A quarter second per unit of x-scale gained; from 1 to 5 takes 1 second. A smaller
        // target gives a negative time, so Update clears it at once without scaling.
        growTime = (targetScale.Value.x - _originalScale.x) / 4f;
    }
}
