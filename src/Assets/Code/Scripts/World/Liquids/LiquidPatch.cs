using UnityEngine;
using System.Collections;

/// <summary>
/// A part of the liquid.
/// </summary>
public class LiquidPatch : MonoBehaviour {
	/// <summary>
	/// Whether the Y-coordinate is inverted on the masks, it seems weird.
	/// </summary>
	private static bool? _invertedY = null;
	
	/// <summary>
	/// Base material for a liquid patch.
	/// </summary>
	public Material baseMaterial;
	/// <summary>
	/// Whether the material should be create on Awake.
	/// </summary>
	public bool autoMaterial = false;
	
	/// <summary>
	/// Liquid type.
	/// </summary>
	public LiquidType type = LiquidType.Water;
	/// <summary>
	/// A small correction vector needed to get the offset correct. Shameful to have it here.
	/// </summary>
	public Vector2 shamefulCorrect = new Vector2(0f, 0f);
	
	/// <summary>
	/// Cached texture for fast results.
	/// </summary>
	protected Texture2D _cachedTexture;
	/// <summary>
	/// Offset calculated at Start.
	/// </summary>
	protected Vector2 _offset;
	/// <summary>
	/// Size calculated at Start.
	/// </summary>
	protected Vector2 _size;
	/// <summary>
	/// The render texture on which the liquid mask is stored on.
	/// </summary>
	protected RenderTexture _mask;
	/// <summary>
	/// The bounds of the liquid mask, calculated at Start.
	/// </summary>
	protected Rect _maskBounds;
	/// <summary>
	/// Bounds for the cached texture.
	/// </summary>
	protected Rect _cachedBounds;
	/// <summary>
	/// Bounds in world size.
	/// </summary>
	public Bounds worldBounds;
	/// <summary>
	/// Whether cached texture needs to be updated.
	/// </summary>
	protected bool _needCacheUpdate = false;
	/// <summary>
	/// Whether cache needs to be updated forcfully.
	/// </summary>
	protected bool _forcedCacheUpdate = false;
	/// <summary>
	/// Lowers the time to update the cached texture.
	/// </summary>
	protected float _cacheTime = 0f;
	/// <summary>
	/// Cache update counter.
	/// </summary>
	protected float _cacheUpdateCounter = 0f;
	/// <summary>
	/// Cache update repetitions.
	/// </summary>
	protected int _cacheRepeats = 0;
	
	/// <summary>
	/// The renderer.
	/// </summary>
	public new Renderer renderer;
	
	protected virtual void Awake() {
		renderer = GetComponent<Renderer>();
		// Static, so the platform check runs once for all patches. Off Android it stays null, and
		// Start treats null as not inverted.
		if (!_invertedY.HasValue) {
			Debug.Log("Application.platform == " + Application.platform);
			if (Application.platform == RuntimePlatform.Android)
				_invertedY = true;
		}
		
		// A material is built when there is no renderer or when asked to; otherwise the renderer's
		// own material is used.
		if (!renderer || autoMaterial)
			CreateRenderer();
	}
	
	protected virtual void Start() {
		renderer.enabled = true;
		
		// Calculate bounds.
		_size = new Vector2(transform.lossyScale.x, transform.lossyScale.y);
		_mask = renderer.material.GetTexture("_Mask") as RenderTexture;
		var offset = renderer.material.GetTextureOffset("_Mask");
		var size = renderer.material.GetTextureScale("_Mask");
		// _offset is the patch's top-left corner on XZ. A centre at (10, 0, 20) with size 4×6
		// gives (8, 23).
		_offset = new Vector2(transform.position.x, transform.position.z);
		_offset.x -= _size.x / 2f;
		_offset.y += _size.y / 2f;
		// ReadPixels reads from the active render texture, so the mask is made active and cleared
		// again after.
		RenderTexture.active = _mask;
		float sizeX = _mask.width * size.x, sizeY = _mask.height * size.y;
		// The rect is in mask pixels. When not inverted, the texture offset is flipped vertically:
		// height 512, offset.y 0.25 and scale.y 0.5 give y = 512 × (1 − 0.75) = 128.
		if (_invertedY == true)
			_maskBounds = new Rect(_mask.width * offset.x, _mask.height * offset.y, sizeX, sizeY);
		else
			_maskBounds = new Rect(_mask.width * offset.x, _mask.height * (1f - (offset.y + size.y)), sizeX, sizeY);
		_cachedBounds = new Rect(0f, 0f, _maskBounds.width, _maskBounds.height);
		// The cache is as large as the mask region, truncated to whole pixels; _cachedBounds
		// covers the same size from 0,0.
		_cachedTexture = new Texture2D((int)_maskBounds.width, (int)_maskBounds.height);
		_cachedTexture.ReadPixels(_maskBounds, 0, 0);
		RenderTexture.active = null;
		// One unit tall; Update tests these bounds against the camera frustum.
		worldBounds = new Bounds(transform.position, new Vector3(transform.lossyScale.x, 1, transform.lossyScale.y));
		
		// Forced, so the first refresh happens even if the patch starts out of view.
		RequestCacheUpdate(0.75f, true);
	}
	
	protected virtual void CreateRenderer() {
		if (!renderer)
			renderer = (Renderer)gameObject.AddComponent(typeof(MeshRenderer));
		
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		renderer.receiveShadows = false;
		
		// A copy, so setting offset and scale leaves baseMaterial and other patches as they are.
		var material = new Material(baseMaterial);
		Vector2 size = new Vector2(transform.localScale.x, transform.localScale.y);
		material.SetTextureScale("_Mask", size);
		
		Vector2 localPos = new Vector2(0f, 0f);
		// The mask is tiled by local scale and shifted by local position. Scale 0.5 at local x 0.1
		// gives an offset of (1 − 0.5) × 0.5 + 0.1 = 0.35.
		localPos.x = (1f - size.x) * 0.5f + transform.localPosition.x;
		localPos.y = (1f - size.y) * 0.5f + transform.localPosition.y;
		material.SetTextureOffset("_Mask", localPos);
		
		renderer.material = material;
	}
	
	protected void Update() {
		var state = GeometryUtility.TestPlanesAABB(MainCamera.instance.frustum, worldBounds);
		
		// Toggle the renderer if beyond view.
		if (renderer.enabled != state) {
			// Children follow the renderer. They are toggled only when visibility changes, not
			// every frame.
			renderer.enabled = !renderer.enabled;
			foreach (Transform child in transform)
				child.gameObject.SetActive(state);
		}
		
		// Update the cache once the requested delay has passed.
		if (state || _forcedCacheUpdate)
		if (_needCacheUpdate) {
			// This only runs while visible or forced, so an unforced request on a hidden patch
			// waits until it is seen again.
			_cacheUpdateCounter -= Time.deltaTime;
			if (_cacheUpdateCounter <= 0f) {
				StartCoroutine(UpdateCachedTexture());
				// Flags are cleared now, before the coroutine has read the pixels.
				_needCacheUpdate = false;
				_forcedCacheUpdate = false;
			}
		}
	}
	
	public virtual bool CheckCollision(Creature creature) {
		return false;
	}
	
	public virtual bool CheckCollision(Stickman stickums) {
		return false;
	}
	
	public virtual bool IsIce(Vector3 point) {
		return false;
	}
	
	public virtual bool IsWater(Vector3 point, float tolerance = 0.3f) {
		return false;
	}
	
	public virtual bool IsInk(Vector3 point, float tolerance = 0.7f) {
		return false;
	}
	
	public virtual bool IsInkRadius(Vector3 point, float radius, float tolerance = 0.7f) {
		return false;
	}
	
	public virtual bool IsLava(Vector3 point) {
		return false;
	}
	
	/// <summary>
	/// Converts world point to pixel point.
	/// </summary>
	/// <returns>Corresponding pixel point.</returns>
	/// <param name="world">World point.</param>
	protected Vector2 WorldPointToPixelPoint(Vector3 world) {
		// Local y is measured from the bottom edge, since _offset.y is the top edge. With size
		// 4×6, offset (8, 23) and point (9, 0, 20), local is (1, 3); on a 64×96 mask that is pixel
		// (16, 48) before the correction.
		Vector2 local = new Vector2(world.x - _offset.x, _size.y + world.z - _offset.y);
		int x = Mathf.RoundToInt(local.x / _size.x * _maskBounds.width + shamefulCorrect.x);
		int y = Mathf.RoundToInt(local.y / _size.y * _maskBounds.height + shamefulCorrect.y);
		return new Vector2(x, y);
	}

	/// <summary>
	/// Converts pixel point to world point.
	/// </summary>
	/// <returns>Correspoing world point.</returns>
	/// <param name="pixel">Pixel point.</param>
	protected Vector3 PixelPointToWorldPoint(Vector2 pixel) {
		// Inverse of WorldPointToPixelPoint, apart from its rounding.
		Vector3 normed = new Vector3((pixel.x - shamefulCorrect.x) / _maskBounds.width, 0f, (pixel.y - shamefulCorrect.y) / _maskBounds.height);
		normed.x = normed.x * _size.x + _offset.x;
		normed.z = normed.z * _size.y + _offset.y - _size.y;
		return normed;
	}

	/// <summary>
	/// Whether the circle at pos (on the XZ plane) with the given radius touches this patch's water, and if so the
	/// nearest position where it no longer does, pushed away from the water it touches.
	/// </summary>
	/// <returns><c>true</c>, if the circle touches water.</returns>
	/// <param name="pos">Centre of the circle in world.</param>
	/// <param name="radius">Radius in world units.</param>
	/// <param name="newPos">The nearest position outside the water (pos itself when none is touched or none is found).</param>
	protected bool CollidePosition(Vector3 pos, float radius, out Vector3 newPos) {
		newPos = pos;
		Vector2 away;
		if (!TouchesWater(pos, radius, out away))
			return false;

		// Step outwards one pixel at a time; on each ring take the free position that points most away from the water.
		float step = Mathf.Min(_size.x / _maskBounds.width, _size.y / _maskBounds.height);
		float awayLength = away.magnitude;
		// When the pulls cancel out (water all round), +Z is used.
		away = awayLength > 0f ? away / awayLength : new Vector2(0f, 1f);
		const int directions = 16;
		// At most 64 rings. If none has a free spot, newPos stays pos but true is still returned.
		for (int ring = 1; ring <= 64; ring++) {
			float distance = ring * step;
			float bestAlignment = float.MinValue;
			bool found = false;
			for (int i = 0; i < directions; i++) {
				float angle = i * Mathf.PI * 2f / directions;
				Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
				Vector3 candidate = new Vector3(pos.x + dir.x * distance, pos.y, pos.z + dir.y * distance);
				Vector2 unused;
				if (TouchesWater(candidate, radius, out unused))
					continue;
				// The first ring with any free candidate wins; within it, the candidate most
				// aligned with away is taken.
				float alignment = dir.x * away.x + dir.y * away.y;
				if (alignment > bestAlignment) {
					bestAlignment = alignment;
					newPos = candidate;
					found = true;
				}
			}
			if (found)
				break;
		}
		return true;
	}

	/// <summary>
	/// Whether any water pixel of the cached mask lies within the circle; away is the summed direction (XZ) from those
	/// pixels towards the centre.
	/// </summary>
	private bool TouchesWater(Vector3 pos, float radius, out Vector2 away) {
		away = Vector2.zero;
		// Before Start has run, or with an empty mask, nothing counts as water.
		if (_cachedTexture == null || _size.x <= 0f || _size.y <= 0f || _maskBounds.width <= 0f || _maskBounds.height <= 0f)
			return false;

		float pixelsPerUnitX = _maskBounds.width / _size.x;
		float pixelsPerUnitY = _maskBounds.height / _size.y;
		Vector2 center = WorldPointToPixelPoint(pos);
		// The radius in pixels per axis, rounded up so the scanned box covers the circle.
		int reachX = (int)Mathf.Ceil(radius * pixelsPerUnitX);
		int reachY = (int)Mathf.Ceil(radius * pixelsPerUnitY);
		bool touched = false;
		for (int x = (int)center.x - reachX; x <= (int)center.x + reachX; x++) {
			for (int y = (int)center.y - reachY; y <= (int)center.y + reachY; y++) {
				Vector2 offset = new Vector2((x - center.x) / pixelsPerUnitX, (y - center.y) / pixelsPerUnitY);
				// Offsets are in world units, so the circle stays round when pixels aren't square.
				// Pixels outside the cache are skipped.
				if (offset.sqrMagnitude > radius * radius || !_cachedBounds.Contains(new Vector2(x, y)))
					continue;
				var color = _cachedTexture.GetPixel(x, y);
				// Same thresholds as IsWater's default; higher red counts as ice.
				if (color.b > 0.3f && color.r < 0.2f) {
					touched = true;
					// Subtracting pixel-minus-centre adds the direction from the water towards the
					// centre.
					away -= offset;
				}
			}
		}
		return touched;
	}

	/// <summary>
	/// Updates the cached texture.
	/// </summary>
	public IEnumerator UpdateCachedTexture() {
		// The read is deferred to the fixed-update point, not done inside the calling Update.
		yield return new WaitForFixedUpdate();
		RenderTexture.active = _mask;
		_cachedTexture.ReadPixels(_maskBounds, 0, 0);
		RenderTexture.active = null;
	}
	
	/// <summary>
	/// Request the cache update. Recommend to use Liquids.RequestBoundsUpdate instead.
	/// Delay is ignored if lesser that the current delay.
	/// </summary>
	/// <param name="delay">Delay.</param>
	public void RequestCacheUpdate(float delay, bool forced = false) {
		_needCacheUpdate = true;
		// Takes the latest call's value, so an unforced request can clear an earlier forced one.
		_forcedCacheUpdate = forced;
		// A pending countdown is only lengthened; a shorter delay leaves it as it is.
		if (delay > _cacheUpdateCounter) {
			_cacheUpdateCounter = delay;
		}
	}
}
