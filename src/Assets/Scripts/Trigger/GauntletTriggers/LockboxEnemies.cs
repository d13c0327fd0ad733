/*
 * Watches a set of enemy groups and, once every enemy in them has been destroyed, fires the
 * configured callbacks. It also grants an achievement if the player took no damage meanwhile.
 * Groups are brought in one at a time by DropEnemyGroup, and a finished gauntlet isn't watched
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockboxEnemies : MonoBehaviour
{
	public static LockboxEnemies instance;
	public Vector3 lockboxPosition;
	public List<Transform> enemyGroups;
	public GameObject heartCrystal;
	private List<Enemy> _enemies = new List<Enemy>();
	public List<EventDelegate> callMethods = new List<EventDelegate>();
	public bool secret;
	private float _playerHealthLimit;
	private bool _playerDamaged;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		foreach (Transform enemyGroup in enemyGroups)
		{
			// includeInactive gathers enemies from groups that are still inactive and not yet
			// dropped.
			_enemies.AddRange(enemyGroup.GetComponentsInChildren<Enemy>(includeInactive: true));
		}
		bool flag = SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains("Room19GauntletPuzzle");
		// The check runs only when there are enemies and the gauntlet puzzle isn't recorded as
		// complete.
		if (_enemies.Count > 0 && !flag)
		{
			StartCoroutine(CheckForEnemyDeaths());
		}
	}

	private IEnumerator CheckForEnemyDeaths()
	{
		_playerHealthLimit = Player.instance.health;
		bool flag;
		do
		{
			flag = false;
			foreach (Enemy _enemy in _enemies)
			{
				// Unity's null check is false for destroyed enemies, so the loop continues while
				// any enemy still exists.
				if (_enemy)
				{
					flag = true;
					break;
				}
			}
			// The reference health rises with healing, so only a drop below the highest seen value
			// counts as damage. Health is sampled once per second.
			if (Player.instance.health > _playerHealthLimit)
			{
				_playerHealthLimit = Player.instance.health;
			}
			if (Player.instance.health < _playerHealthLimit)
			{
				_playerDamaged = true;
			}
			yield return new WaitForSeconds(1f);
		}
		while (flag);
		if (callMethods != null && callMethods.Count > 0)
		{
			EventDelegate.Execute(callMethods);
			if (secret && MusicController.instance)
			{
				MusicController.instance.SecretFind();
			}
		}
		if (!_playerDamaged)
		{
			AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowGauntlet);
		}
	}

	public void DropEnemyGroup()
	{
		// Takes the first remaining group, places it 30 units above the lockbox and activates it;
		// this throws if no groups are left.
		Transform transform = enemyGroups[0];
		enemyGroups.RemoveAt(0);
		transform.position = lockboxPosition + Vector3.up * 30f;
		transform.gameObject.SetActive(value: true);
	}
}
