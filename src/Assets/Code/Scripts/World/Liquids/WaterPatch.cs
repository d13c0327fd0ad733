using UnityEngine;

/// <summary>
/// Liquid patch for water.
/// </summary>
public partial class WaterPatch : LiquidPatch {
	protected override void Awake() {
		// Forced to Water whatever the inspector holds, before base.Awake runs.
		type = LiquidType.Water;
		base.Awake();
	}
	
	/// <summary>
	/// Collision check for Creature.
	/// </summary>
	/// <param name="creature">Creature.</param>
	public override bool CheckCollision(Creature creature) {
		Vector3 pos;
		// Creatures use the X half-width of their collider bounds as the radius.
		var collided = CollidePosition(creature.transform.position, creature.collider.bounds.extents.x, out pos);
		if (collided) {
			creature.transform.position = pos;
			creature.OnWater();
		}
		return collided;
	}
	
	/// <summary>
	/// Collision check for Stickman.
	/// </summary>
	/// <param name="stickman">Stickman.</param>
	public override bool CheckCollision(Stickman stickman) {
		Vector3 pos;
		// Half the capsule radius, so a smaller circle than the capsule is kept out of water.
		var collided = CollidePosition(stickman.transform.position, stickman.capsuleCollider.radius * 0.5f, out pos);
		if (collided) {
			stickman.transform.position = pos;
			stickman.HitWater();
		}
		return collided;
	}
	
	/// <summary>
	/// Check if the point is on ice.
	/// </summary>
	/// <returns><c>true</c>, if ice was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	public override bool IsIce(Vector3 point) {
		Vector2 pixel = WorldPointToPixelPoint(point);
		// Points outside the mask are neither water nor ice.
		if (_cachedBounds.Contains(pixel)) {
			var color = _cachedTexture.GetPixel((int)pixel.x, (int)pixel.y);
			// Blue above 0.3 with red at least 0.2, the complement of the water test.
			return (color.b > 0.3f && color.r >= 0.2f);
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Check if the point is in the water.
	/// </summary>
	/// <returns><c>true</c>, if water was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point in world.</param>
	public override bool IsWater(Vector3 point, float tolerance = 0.3f) {
		Vector2 pixel = WorldPointToPixelPoint(point);
		if (_cachedBounds.Contains(pixel)) {
			var color = _cachedTexture.GetPixel((int)pixel.x, (int)pixel.y);
			// Tolerance only moves the blue threshold; red must stay below 0.2.
			return (color.b > tolerance && color.r < 0.2f);
		} else {
			return false;
		}
	}
}
