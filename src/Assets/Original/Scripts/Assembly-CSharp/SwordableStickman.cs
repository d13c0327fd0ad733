/*
 * Lets a sword hit hurt a stickman. Interact stores the sword's power as damage. OnInteraction
 * then applies that damage and pushes the stickman horizontally away from the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwordableStickman : InteractableObject
{
	public Stickman stickman;

	public bool armored;

	private float _damage;

	public override void Start()
	{
		if (!stickman)
		{
			stickman = GetComponent<Stickman>();
		}
		supportedToolTypes = new List<ToolType> { ToolType.Sword };
		base.Start();
	}

	public override void Interact(ToolType tool = ToolType.None, float power = 0f, EpicColor color = EpicColor.None, Stickman actor = null)
	{
		base.Interact(tool, power, color, actor);
		if (tool == ToolType.Sword)
		{
			_damage = power;
		}
	}

	public override void OnInteraction()
	{
		stickman.Hurt(_damage, DamageSource.Sword);
		// The force is ten times the damage, held between 15 and 50. For example, damage 2 gives
		// 20, and damage 0.5 gives 15.
		float force = Mathf.Clamp(_damage * 10f, 15f, 50f);
		Vector3 push = (base.transform.position - Player.instance.transform.position).normalized * force;
		push.y = 0f;
		stickman.rigidbody.AddForce(push, ForceMode.Impulse);
		base.OnInteraction();
	}
}
