using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This controls the Liquids.
/// </summary>
public class Liquids : MonoBehaviour {
	/// <summary>
	/// The liquid instance.
	/// </summary>
	public static Liquids instance;
	
	/// <summary>
	/// An array of the liquid patches.
	/// </summary>
	private LiquidPatch[] _liquidPatches;
	
	/// <summary>
	/// Caches the shaders.
	/// </summary>
	private Dictionary<LiquidType, Shader> _beautifulShaders = new Dictionary<LiquidType, Shader>();
	private Dictionary<LiquidType, Shader> _normalShaders = new Dictionary<LiquidType, Shader>();
	private Dictionary<LiquidType, Shader> _simpleShaders = new Dictionary<LiquidType, Shader>();
	
	/// <summary>
	/// Whether liquids are ready for use.
	/// </summary>
	public bool ready;
	
	void Awake() {
		// A later Liquids replaces this reference.
		instance = this;
		// The patch list is taken once; patches added later are not seen.
		_liquidPatches = GetComponentsInChildren<LiquidPatch>();
		CacheShaders();
	}
	
	public IEnumerator Start() {
		// Until ready, every query returns false and collisions are skipped. The wait is longer
		// than the 0.75 s first cache delay the patches request.
		yield return new WaitForSeconds(1f); // Arbitrary, kinda.
		ready = true;
	}
	
	public void CacheShaders() {
		foreach (var patch in _liquidPatches) {
			// All three dictionaries are filled together per type, so checking one is enough. A
			// type not in the switch gets no entry, and SetGraphicsQuality throws
			// KeyNotFoundException for it.
			if (!_beautifulShaders.ContainsKey(patch.type)) {
				switch (patch.type) {
				case LiquidType.Ink:
					_beautifulShaders[patch.type] = Resources.Load<Shader>("Shaders/InkShaderBeautiful");
					_normalShaders[patch.type] = Resources.Load<Shader>("Shaders/InkShader");
					_simpleShaders[patch.type] = Resources.Load<Shader>("Shaders/InkShaderSimple");
					break;
				case LiquidType.Lava:
					_beautifulShaders[patch.type] = Resources.Load<Shader>("Shaders/LavaShaderBeautiful");
					_normalShaders[patch.type] = Resources.Load<Shader>("Shaders/LavaShader");
					_simpleShaders[patch.type] = Resources.Load<Shader>("Shaders/LavaShaderSimple");
					break;
				case LiquidType.Water:
					_beautifulShaders[patch.type] = Resources.Load<Shader>("Shaders/WaterShaderBeautiful");
					_normalShaders[patch.type] = Resources.Load<Shader>("Shaders/WaterShader");
					_simpleShaders[patch.type] = Resources.Load<Shader>("Shaders/WaterShaderSimple");
					break;
				case LiquidType.Combined:
					_beautifulShaders[patch.type] = Resources.Load<Shader>("Shaders/CombinedShaderBeautiful");
					_normalShaders[patch.type] = Resources.Load<Shader>("Shaders/CombinedShader");
					_simpleShaders[patch.type] = Resources.Load<Shader>("Shaders/CombinedShaderSimple");
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Liquid collision check for Creature.
	/// </summary>
	/// <param name="creature">Creature.</param>
	public void CheckCollision(Creature creature) {
		if (!ready)
			return;
		
		// Hidden patches are skipped, so liquid out of view does not collide.
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled)
				patch.CheckCollision(creature);
	}

	/// <summary>
	/// Liquid collision check for Stickman.
	/// Returns whether there was a collision.
	/// </summary>
	/// <param name="stickums">Stickman.</param>
	public bool CheckCollision(Stickman stickums) {
		if (!ready)
			return false;
		
		// Kinematic stickmen are never pushed out of liquids.
		if (stickums.rigidbody.isKinematic)
			return false;

		var collision = false;
		// Every visible patch is checked, even after a hit, so each one can move the stickman.
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled)
				if (patch.CheckCollision(stickums))
					collision = true;

		return collision;
	}
	
	/// <summary>
	/// Check if the point is in the water.
	/// But only the first liquid that is enabled.
	/// </summary>
	/// <returns><c>true</c>, if water was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	/// <param name="tolerance">Color tolerance.</param>
	public bool IsWater(Vector3 point, float tolerance = 0.3f) {
		if (!ready)
			return false;
		
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled)
				if (patch.IsWater(point, tolerance))
					return true;
		return false;
	}
	
	/// <summary>
	/// Check if the point is on ice.
	/// But only the first liquid that is enabled.
	/// </summary>
	/// <returns><c>true</c>, if ice was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	/// <param name="tolerance">Color tolerance.</param>
	public bool IsIce(Vector3 point, float tolerance = 0.3f) {
		if (!ready)
			return false;
		
		// tolerance is not passed on; each patch uses its own ice thresholds.
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled)
				if (patch.IsIce(point))
					return true;
		return false;
	}
	
	/// <summary>
	/// Check if the point or one of the eight points around it at the given distance is in the water.
	/// But only the first liquid that is enabled.
	/// </summary>
	/// <returns><c>true</c>, if water was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	public bool IsAdjacentToWater(Vector3 point, float distance = 4f) {
		if (!ready)
			return false;
		
		// The centre plus eight neighbours on X and Z; distance 4 also tests the corners at (±4,
		// ±4).
		var points = new Vector3[] {
			point,
			point + new Vector3(0f, 0f, distance),
			point + new Vector3(-distance, 0f, distance),
			point + new Vector3(-distance, 0f, 0f),
			point + new Vector3(-distance, 0f, -distance),
			point + new Vector3(0f, 0f, -distance),
			point + new Vector3(distance, 0f, -distance),
			point + new Vector3(distance, 0f, 0f),
			point + new Vector3(distance, 0f, distance)
		};
		
		// Each point goes through IsWater, so only visible patches count.
		foreach (var pos in points)
			if (IsWater(pos, 0.3f))
				return true;
		return false;
	}
	
	/// <summary>
	/// Checks if is ink in a given radius.
	/// </summary>
	/// <returns><c>true</c>, if ink radius was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point.</param>
	/// <param name="radius">Radius.</param>
	/// <param name="tolerance">Tolerance.</param>
	/// <param name="ignoreEnabled">If set to <c>true</c> ignore enabled.</param>
	public bool IsInkRadius(Vector3 point, float radius, float tolerance = 0.7f, bool ignoreEnabled = true) {
		if (!ready)
			return false;
		
		// With ignoreEnabled true (the default), only visible patches are checked; false checks
		// all of them.
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled || !ignoreEnabled)
				if (patch.IsInkRadius(point, radius, tolerance))
					return true;
		return false;
	}
	
	/// <summary>
	/// Check if the point is in the Ink.
	/// But only the first liquid that is enabled.
	/// </summary>
	/// <returns><c>true</c>, if ink was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	public bool IsInk(Vector3 point, float tolerance = 0.7f) {
		if (!ready)
			return false;
		
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled)
				if (patch.IsInk(point, tolerance))
					return true;
		return false;
	}
	
	/// <summary>
	/// Check if the point is in the Lava.
	/// But only the first liquid that is enabled.
	/// </summary>
	/// <returns><c>true</c>, if lava was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	public bool IsLava(Vector3 point) {
		if (!ready)
			return false;
		
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled)
				if (patch.IsLava(point))
					return true;
		return false;
	}
	
	/// <summary>
	/// Updates the bounds of all liquids.
	/// Only enabled liquids are updated unless forced is set to true.
	/// </summary>
	public void RequestBoundsUpdate(float delay = 0f, bool forced = false) {
		// forced also reaches hidden patches, whose countdown then runs out of view.
		foreach (var patch in _liquidPatches)
			if (patch.renderer.enabled || forced)
				patch.RequestCacheUpdate(delay, forced);
	}
	
	public void SetGraphicsQuality(QualityLevel quality) {
		switch (quality) {
		case QualityLevel.Beautiful:
			foreach (var patch in _liquidPatches)
				patch.renderer.material.shader = _beautifulShaders[patch.type];
			break;
		case QualityLevel.Normal:
			foreach (var patch in _liquidPatches)
				patch.renderer.material.shader = _normalShaders[patch.type];
			break;
		case QualityLevel.Simple:
			foreach (var patch in _liquidPatches)
				patch.renderer.material.shader = _simpleShaders[patch.type];
			break;
		}
	}
	
	void OnDestroy() {
		// Cleared so the static does not keep pointing at a destroyed object.
		instance = null;
	}
}
