/*
 * Runs the goblin king fight: while the player is in the attack zone it fires timed smash
 * sequences through the arm controller, answers each change in the dragon count by breaking a horn
 * and speeding up the arms, and hurts the player inside active damage zones. A sword hit makes the
 * king smash one of its nests, and more broken nests shorten the gap between smashes. Six dragons
 * end the fight with a reward check and a cutscene that waits for the UI.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Smash targets, stored as offsets from the king's attack spot.
/// </summary>
[System.Serializable]
public class GoblinKingSequence
{
	public Vector3[] positions;
}

public class GoblinKing : MonoBehaviour
{
    public Vector3 defaultAttackPosition;
    public float resetTime = 8;
    private float _resetTimer;

    public int attackingDragons;

    public int nestsHit;
    private AudioSource _audioSource;
    public GoblinKingSequence[] hitSequences;
    public DragonNestRock[] nests;
    private int _lastDragonCount;
    public Animator[] horns;

    private bool _isPlayAmbiance;

    public PlayerTrigger attackZone;
    public PlayerTrigger[] damageZones;
    private FlashColor _flashColor;

    public bool enableActions;

    public AudioClip ambiance;

    public GoblinKingArmController controller;

	// Use this for initialization
	private void Start ()
	{
        _audioSource = GetComponent<AudioSource>();
        _flashColor = GetComponentInChildren<FlashColor>();
        controller = GetComponentInChildren<GoblinKingArmController>();
        defaultAttackPosition = transform.position + new Vector3(0, 0, -12);
		foreach (GoblinKingSequence sequence in hitSequences)
		{
		    for (int s = 0; s < sequence.positions.Length; s++)
		    {
		        // The offsets are added in place, so this may run only once; each point ends up
		        // relative to a spot 12 units toward -z of the king.
		        sequence.positions[s] += defaultAttackPosition;
		    }
		}

	    // Starting the timer full makes the first smash fire on the first frame the player is in
	    // the zone.
	    _resetTimer = resetTime;
        instance = this;
	}

    public static GoblinKing instance;

    private IEnumerator StartDragonsCutscene()
	{
        // The cutscene waits until no drawing or sketchbook screen is open and the game UI is
        // showing.
        while (UIReceiveDrawingScreen.instance.visible ||
                !GameScreen.instance.gameUIVisible ||
                UISketchbook.instance.visible ||
                !UISketchbook.instance.hidden)
        {
            yield return null;
        }

        controller.anim.SetTrigger("Die");
		horns[attackingDragons - 1].SetTrigger("Destroy");
        CutsceneController.instance.StartCutscene(FindObjectOfType<DragonPuzzleController>().dragonsCutscene);
	}

    public TextAsset rewardDrawing;

	// Update is called once per frame
	private void Update ()
	{
        if (enableActions)
        {
            if (attackingDragons == 6)
            {
                if (rewardDrawing && Player.instance.health == Player.instance.maxHealth)
                {
                    GameScreen.instance.GiveSecretStickman(rewardDrawing);
                }
                enableActions = false;
                FindObjectOfType<Level7TownsPeopleController>().SetNPCPositions();
                StartCoroutine(StartDragonsCutscene());
                return;
            }

		    if (attackZone.playerIsPresent)
		    {
                _resetTimer += Time.deltaTime;

                if (!_isPlayAmbiance)
                {
                    _isPlayAmbiance = true;
                    _audioSource.PlayOneShot(ambiance, 1);
                }

		        if (_resetTimer >= resetTime)
		        {
		            _resetTimer = 0;

		            // The last hit claws open-handed only while dragons are at least the
		            // broken-nest count; otherwise the next round comes 4 s sooner.
		            bool correctNum = attackingDragons >= (nestsHit);

		            if (!correctNum)
		            {
		                _resetTimer = 4;
		            }
		            // With resetTime 8 the gap between hits is 3/3 = 1 s with no broken nests and
		            // 3/5.4 ≈ 0.56 s with two. hitSequences needs an entry for each count from 0
		            // to 5.
		            controller.Hit((resetTime - 5) / (3 + (nestsHit) * 1.2f), correctNum, hitSequences[attackingDragons].positions);
		        }

                // A changed count is handled only while the player is in the zone; arm speed
                // becomes 1 + 0.2 per dragon, 1.6 at three, and the next round comes resetTime
                // minus 6 seconds later.
                if (_lastDragonCount != attackingDragons)
                {
                    if (attackingDragons <= (horns.Length))
                    {
                        horns[attackingDragons - 1].SetTrigger("Destroy");
                    }

                    controller.ResetArms();
                    controller.anim.SetTrigger("Hurt");
                    controller.anim.SetBool("Angry", true);

                    _lastDragonCount = attackingDragons;

                    attackingDragons = Mathf.Clamp(attackingDragons, 0, 6);
                    controller.SetArmSpeed(1 + (0.2f * attackingDragons));

                    _resetTimer = 6;
                }

                for (int d = 0; d < damageZones.Length; d++)
                {
                    if (damageZones[d].gameObject.activeInHierarchy)
                    {
                        if (damageZones[d].playerIsPresent)
                        {
                            // The damage is applied every frame the player stays in an active
                            // zone.
                            Player.instance.Hurt(0.5f, DamageSource.Generic);
                        }
                    }
                }
		    }
        }

    }

    private bool _hittingNest;
	public IEnumerator HitNextNest()
	{
		// The flag drops overlapping calls until the 1.5 s wait and the smash are done.
		if (!_hittingNest)
		{
			_hittingNest = true;
			yield return new WaitForSeconds(1.5f);

			if (nestsHit < nests.Length)
			{
				controller.Hit(0, false, new [] { nests[nestsHit].transform });
			    StartCoroutine(nests[nestsHit].Break());

			    // nestsHit is recounted from scratch as the number of nests that are null or
			    // broken.
			    nestsHit = 0;
				for (int n = 0; n < nests.Length; n++)
				{
					if (nests[n] == null || nests[n].broken)
					{
                        nestsHit ++;
					}
				}
			}

			_hittingNest = false;
		}
	}

    public void SwordHit()
    {
        _flashColor.StartFlash(EpicColors.DamageRed, 3);
        controller.ResetArms();
        if (attackingDragons == 6)
        {
            enableActions = false;
            controller.anim.SetTrigger("Die");
        }
        else
        {
            controller.anim.SetTrigger("Hurt");
            controller.anim.SetBool("Angry", false);
            StartCoroutine(HitNextNest());
            // The next round follows resetTime minus 5 seconds later, 3 s at the default.
            _resetTimer = 5;
        }
    }

    public void EnableActions()
    {
        enableActions = true;
    }
}
