/*
 * Runs an ink ambush once the sword pencil is gone. Start gathers each spawner's enemy and begins
 * polling. When the pencil object no longer exists and no cutscene is running, a camera cinematic
 * shows the tendrils and spawns each enemy a quarter second apart. Polling then waits for all of
 * those enemies to be dead. After that it hides the tendrils, marks completion and destroys this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room1InkGauntletController : MonoBehaviour
{
	public bool cutsceneTrigger;

	private DestroyIfCompleted _destroyer;

	public InkTendrils inkTendrils;

	public SpawnFromInk[] spawners;

	public CollectPencil swordPencil;

	private List<Enemy> enemies = new List<Enemy>();

	public void Start()
	{
		_destroyer = GetComponent<DestroyIfCompleted>();
		foreach (SpawnFromInk item in spawners)
		{
			enemies.Add(item.enemy);
		}
		StartCoroutine(WaitForSword());
	}

	public void Update()
	{
		if (cutsceneTrigger)
		{
			cutsceneTrigger = false;
		}
	}

	private IEnumerator Cutscene()
	{
		MainCamera.instance.StartCinematic(base.transform, 0.1f, true);
		yield return new WaitForSeconds(0.25f);
		inkTendrils.Show();
		foreach (SpawnFromInk spawner in spawners)
		{
			spawner.Spawn();
			yield return new WaitForSeconds(0.25f);
		}
		yield return new WaitForSeconds(3f);
		MainCamera.instance.EndCinematic(true);
		StartCoroutine(WaitForRats());
	}

	private IEnumerator WaitForSword()
	{
		while (true)
		{
			// The pencil reference tests false once its object has been destroyed, which is what
			// starts the ambush.
			if (!swordPencil && !MainCamera.instance.inCutscene)
			{
				yield return new WaitForSeconds(1f);
				StartCoroutine(Cutscene());
				yield break;
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	private IEnumerator WaitForRats()
	{
		bool waiting = true;
		while (waiting)
		{
			waiting = false;
			foreach (Enemy enemy in enemies)
			{
				if (enemy.currentAction != CreatureAction.Dead)
				{
					waiting = true;
					break;
				}
			}
			// This wait also runs after the check that finds no enemy alive, so completion comes
			// at least half a second after the last death.
			yield return new WaitForSeconds(0.5f);
		}
		inkTendrils.Hide();
		if (_destroyer)
		{
			_destroyer.Complete();
		}
		yield return new WaitForSeconds(3f);
		Object.Destroy(base.gameObject);
	}
}
