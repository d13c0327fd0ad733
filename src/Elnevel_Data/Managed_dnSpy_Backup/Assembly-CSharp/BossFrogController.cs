/*
 * Runs a boss fight against several frogs. Start gathers the child EnemyBossFrog components, links
 * each one back to this controller and hides it. Update moves this controller's own currentAction
 * through three phases: Hiding until the player reaches the PlayerTrigger, then Appearing while a
 * cinematic plays, then a repeating fight cycle. In each cycle the frogs chase on a stagger, and
 * later one frog gets Special1 while the others get Special2. RemoveDeadFrogs prunes disabled
 * frogs at phase changes, shortens the cycle as frogs drop out and ends the fight when none
 * remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossFrogController : MonoBehaviour
{
	private void Start()
	{
		this._collider = base.GetComponent<Collider>();
		this.bossFrogs = new List<EnemyBossFrog>(base.GetComponentsInChildren<EnemyBossFrog>());
		for (int i = 0; i < this.bossFrogs.Count; i++)
		{
			this.bossFrogs[i].bossFrogController = this;
			// Frogs start hidden and inactive; Update activates them when the player arrives.
			this.bossFrogs[i].SetCurrentAction(CreatureAction.Hiding, 0f);
			this.bossFrogs[i].gameObject.SetActive(false);
		}
		this._playerTrigger = base.GetComponent<PlayerTrigger>();
		this._weatherPole = base.GetComponentInChildren<WeatherPole>();
	}

	private void Update()
	{
		if (this.currentAction == CreatureAction.Hiding)
		{
			if (this._playerTrigger && this._playerTrigger.playerIsPresent)
			{
				MainCamera.instance.StartCinematic(base.transform, new Vector3(0f, 5f, 0f), 0.6f, true, true, true);
				MusicController.instance.DequeueMusic(MusicQueue.Calm);
				base.StartCoroutine(this.BossMusic());
				this.currentAction = CreatureAction.Appearing;
				if (this.scientist)
				{
					this.scientist.SetStickman(StickmanVariant.Scared, false);
					this.scientist.WalkToPoint(this.fleePoint.position);
					this.scientist.runSpeed = 1.5f;
					Messenger.instance.Publish("destroy", new Message(this, "ScientistCutsceneTrigger"));
				}
				for (int i = 0; i < this.bossFrogs.Count; i++)
				{
					EnemyBossFrog enemyBossFrog = this.bossFrogs[i];
					enemyBossFrog.gameObject.SetActive(true);
					enemyBossFrog.SetCurrentAction(CreatureAction.Appearing, this.appearTime);
				}
				// Destroying the trigger and disabling the collider stop the intro from running
				// again, and currentAction has already left Hiding.
				UnityEngine.Object.Destroy(this._playerTrigger);
				this._collider.enabled = false;
			}
		}
		else if (this.currentAction == CreatureAction.Appearing)
		{
			this._appearCounter += Time.deltaTime;
			// Waits appearTime plus 0.41 s before the fight cycle starts, so 3.41 s with the
			// default appearTime of 3.
			if (this._appearCounter > this.appearTime + 0.41f)
			{
				this.currentAction = CreatureAction.None;
				base.StartCoroutine(MainCamera.instance.EndCinematic(1.5f));
			}
		}
		else
		{
			// Each cycle has three stages: past chaseTime all frogs chase, past leapLick1Time the
			// special attack runs, and past cycleTime the counter resets. With the defaults 0, 10
			// and 20, that is chasing from 0 to 10 s and the special attack from 10 to 20 s.
			this._cycleCounter += Time.deltaTime;
			if (this._cycleCounter > this.leapLick1Time)
			{
				// The Special1 check makes the special attack fire once per cycle; the chase
				// branch below is skipped while the counter is past leapLick1Time.
				if (this.currentAction != CreatureAction.Special1)
				{
					// The first frog that is not Frozen becomes the leaper. If every frog is
					// frozen, the method returns, which also skips the cycle reset, and it tries
					// again next frame.
					int leaper = -1;
					for (int j = 0; j < this.bossFrogs.Count; j++)
					{
						if (this.bossFrogs[j].currentAction != CreatureAction.Frozen)
						{
							leaper = j;
							break;
						}
					}
					if (leaper == -1)
					{
						return;
					}
					this.currentAction = CreatureAction.Special1;
					this.RemoveDeadFrogs();
					// The leaper starts Special1 after 3 s, while the other unfrozen frogs start
					// Special2 one second apart, beginning at 1 s.
					int delay = 1;
					for (int k = 0; k < this.bossFrogs.Count; k++)
					{
						EnemyBossFrog enemyBossFrog2 = this.bossFrogs[k];
						if (k == leaper)
						{
							enemyBossFrog2.SetNextAction(CreatureAction.Special1, 3f);
						}
						else if (enemyBossFrog2.currentAction != CreatureAction.Frozen)
						{
							enemyBossFrog2.SetNextAction(CreatureAction.Special2, delay);
							delay++;
						}
					}
				}
			}
			else if (this._cycleCounter > this.chaseTime && this.currentAction != CreatureAction.Chasing)
			{
				this.currentAction = CreatureAction.Chasing;
				this.RemoveDeadFrogs();
				for (int l = 0; l < this.bossFrogs.Count; l++)
				{
					// Chase starts are staggered by 1.25 s per list position, so three frogs start
					// at 0, 1.25 and 2.5 s.
					this.bossFrogs[l].SetNextAction(this.currentAction, (float)l * 1.25f);
				}
			}
			if (this._cycleCounter > this.cycleTime)
			{
				// After the reset, currentAction is Special1 rather than Chasing, so the chase
				// branch runs again on the next pass.
				this._cycleCounter = 0f;
				this.RemoveDeadFrogs();
			}
		}
	}

	public IEnumerator BossMusic()
	{
		// Boss music is queued 2 s after the calm music was dequeued in Update.
		yield return new WaitForSeconds(2f);
		MusicController.instance.QueueMusic(MusicQueue.Boss);
		yield break;
	}

	public void RemoveDeadFrogs()
	{
		// _deadFrogs is a reused scratch list, filled with indices in ascending order.
		this._deadFrogs.Clear();
		for (int i = 0; i < this.bossFrogs.Count; i++)
		{
			if (this.bossFrogs[i].IsDisabled())
			{
				this._deadFrogs.Add(i);
			}
		}
		// Removing from the highest index down keeps the remaining indices valid: dead frogs at 0
		// and 2 are removed as 2, then 0.
		for (int j = this._deadFrogs.Count - 1; j >= 0; j--)
		{
			this.bossFrogs.RemoveAt(this._deadFrogs[j]);
		}
		if (this.bossFrogs.Count <= 0)
		{
			MusicController.instance.DequeueMusic(MusicQueue.Boss);
			MusicController.instance.QueueMusic(MusicQueue.Calm);
			if (this.scientist)
			{
				this.scientist.SetStickman(StickmanVariant.Happy, false);
				this.scientist.speechTrigger.useIdleText = false;
				this.scientist.speechBubble.SetTextKey("Level6Scientist", 36);
			}
			// The secret stickman is granted only if the weather pole's hitCount is zero or less.
			if (this._weatherPole.hitCount <= 0)
			{
				GameScreen.instance.GiveSecretStickman(this.easterEgg);
			}
			// Disabling the component stops Update, which ends the fight cycle.
			base.enabled = false;
			return;
		}
		if (this.bossFrogs.Count <= 1)
		{
			// The cycleTime check applies each tier once. Speed boosts compound, so a frog that
			// passes through both the two-frog and one-frog tiers ends at 1.5625 times its speed.
			if (this.cycleTime != 10f)
			{
				this.cycleTime = 10f;
				this.leapLick1Time = 5f;
				foreach (EnemyBossFrog enemyBossFrog in this.bossFrogs)
				{
					enemyBossFrog.hopCycleTime = 1f;
					enemyBossFrog.speed *= 1.25f;
				}
				return;
			}
		}
		else if (this.bossFrogs.Count <= 2 && this.cycleTime != 15f)
		{
			this.cycleTime = 15f;
			this.leapLick1Time = 7.5f;
			foreach (EnemyBossFrog enemyBossFrog2 in this.bossFrogs)
			{
				enemyBossFrog2.hopCycleTime = 2f;
				enemyBossFrog2.speed *= 1.25f;
			}
		}
	}

	public void SkipToLeap()
	{
		// The check in Update is a strict greater-than, so the leap starts on the next frame, once
		// deltaTime has been added.
		this._cycleCounter = this.leapLick1Time;
	}

	public float cycleTime = 20f;

	public float chaseTime;

	public float leapLick1Time = 10f;

	public float appearTime = 3f;

	public CreatureAction currentAction;

	public NPC scientist;

	public Transform fleePoint;

	public TextAsset easterEgg;

	private List<int> _deadFrogs = new List<int>();

	private Collider _collider;

	private float _appearCounter;

	private float _cycleCounter;

	private List<EnemyBossFrog> bossFrogs;

	private PlayerTrigger _playerTrigger;

	private WeatherPole _weatherPole;
}
