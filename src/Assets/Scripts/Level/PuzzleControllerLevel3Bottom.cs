/*
 * Drives the evil friend's use of a control panel in a boss fight. With no target, Update presses
 * the Button whenever the elevator carries a new enemy; otherwise it decides after 2 s and then
 * every 6 s to pull Lever2 (bat) if fewer than maxBatsSpawned bats exist, or Lever1 (rat) if the
 * elevator is idle and no rat is pending. SetControlPanelTarget resets the per-target state and
 * walks the friend to the control. Update then starts the interaction when the walk ends, fires
 * the panel animation, spawns from the vat or sends the elevator up, and walks the friend back.
 * Spawns appear 2.75 s later through coroutines.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PuzzleControllerLevel3Bottom : MonoBehaviour {

    public Animator controlPanel;
    public EvilFriend evilFriend;
    public Animator inkHand;
    public ElevatorGearBox elevatorBox;
    public Elevator elevator;
    public Animator monitors;
    public bool vatDestroyed;
    public bool friendEscaped;
    public int batsAlive;
    public int maxBatsSpawned = 2;
    public Transform friendWalkDefault;
    public Transform friendWalkLever1;
    public Transform friendWalkButton;
    public Transform friendWalkLever2;
    public ControlPanelTarget currentTarget;

    /// <summary>
    /// Time the friend spends at the control; the panel fires when 0.5 s of it is left, that is 0.7
    /// s after arrival.
    /// </summary>
    private float _controlPanelDelay = 1.2f;
    private float _controlPanelDelayTimer = 1.2f;
    private bool _hasReachedTarget;
    private bool _hasHitTarget;
    private bool _firstBat = true;

    /// <summary>
    /// Seconds between automatic decisions; the timer starts at 2 so the first decision comes
    /// sooner.
    /// </summary>
    private float _actionDelay = 6f;
    private float _actionDelayTimer = 2f;

    public bool lever1Trigger;
    public bool buttonTrigger;
    public bool lever2Trigger;

    public Transform vatRat;
    public Transform vatBat;
    public Transform vat;

    private bool _elevatorEnemySpawned;

    /// <summary>
    /// Time limit on a cutscene action; the timer is reset only when it expires, so it carries over
    /// between targets.
    /// </summary>
    private float _correctAnimTime = 2f;
    private float _correctAnimTimer = 2f;

    public bool bossFled;

    void Start()
    {
        evilFriend.SetYWalking(false);
    }

    void Update()
    {
        if (currentTarget != ControlPanelTarget.None)
        {
            // While the friend is still executing a cutscene action the 2 s limit runs down; on
            // expiry the target is cleared and the friend sent back to the default point.
            if (evilFriend.executingCutsceneAction)
            {
                _correctAnimTimer -= Time.deltaTime;

                if (_correctAnimTimer <= 0)
                {
                    _correctAnimTimer = _correctAnimTime;
                    SetControlPanelTarget(ControlPanelTarget.None);
                }
            }
            else if (!_hasReachedTarget)
            {
                _hasReachedTarget = true;
                evilFriend.SetAction(StickmanAction.Interacting);
            }
            else if (_hasReachedTarget && _controlPanelDelayTimer > 0f)
            {
                _controlPanelDelayTimer -= Time.deltaTime;

                if (!_hasHitTarget && _controlPanelDelayTimer <= 0.5f)
                {
                    // The trigger name is the enum name, so the animator needs triggers called
                    // Lever1, Button and Lever2.
                    controlPanel.SetTrigger(currentTarget.ToString());

                    switch (currentTarget)
                    {
                        case ControlPanelTarget.Lever1:
                            SpawnElevatorEnemy();
                            break;
                        case ControlPanelTarget.Button:

                            elevator.EnemyAscend(null);
                            // Clearing the flag allows Lever1 to be chosen again once the elevator
                            // is idle.
                            _elevatorEnemySpawned = false;
                            break;

                        case ControlPanelTarget.Lever2:
                            SpawnAttackingEnemy();
                            break;
                    }

                    _hasHitTarget = true;
                }

                if (_controlPanelDelayTimer <= 0f)
                {
                    // currentTarget is set directly, so the friend walks back without going
                    // through SetControlPanelTarget's reset.
                    evilFriend.cutsceneSpeedMod = 0.7f;
                    evilFriend.WalkToPoint(friendWalkDefault.position);
                    currentTarget = ControlPanelTarget.None;
                }
            }
        }
        else
        {
            if (elevator.newCarriedEnemy != null)
            {
                SetControlPanelTarget(ControlPanelTarget.Button);
            }
            else
            {
                if (_actionDelayTimer > 0)
                {
                    _actionDelayTimer -= Time.deltaTime;
                }
                else
                {
                    if (!_firstBat)
                    {
                        // After the first bat the count comes from the scene each decision; before
                        // it, the field's current value is used.
                        batsAlive = FindObjectsOfType<EnemyBat>().Length;
                    }

                    if (batsAlive < maxBatsSpawned)
                    {
                        SetControlPanelTarget(ControlPanelTarget.Lever2);
                    }
                    else if (elevator.idle && !_elevatorEnemySpawned)
                    {
                        SetControlPanelTarget(ControlPanelTarget.Lever1);
                    }
                
                    // The timer restarts even when neither lever was chosen.
                    _actionDelayTimer = _actionDelay;
                }
            }
        }

        // The inspector flags run after the state logic and override any target in progress.
        if (lever1Trigger)
        {
            lever1Trigger = false;
            SetControlPanelTarget(ControlPanelTarget.Lever1);
        }

        if (buttonTrigger)
        {
            buttonTrigger = false;
            SetControlPanelTarget(ControlPanelTarget.Button);
        }

        if (lever2Trigger)
        {
            lever2Trigger = false;
            SetControlPanelTarget(ControlPanelTarget.Lever2);
        }
    }

    /// <summary>
    /// Picks a bat while under maxBatsSpawned, otherwise a rat.
    /// </summary>
    private void SpawnCreature()
    {
        if (batsAlive < maxBatsSpawned)
        {
            SpawnAttackingEnemy();
        }
        else
        {
            SpawnElevatorEnemy();
        }
    }

    private void SpawnAttackingEnemy()
    {
        // The integer overload of Random.Range excludes the maximum, so bats use Drip1 or Drip2
        // and rats Drip3 or Drip4.
        int random = Random.Range(1, 3);
        inkHand.SetTrigger("Drip" + random.ToString());

        monitors.SetTrigger("Bat");
        StartCoroutine("SpawnBat");
    }

    private void SpawnElevatorEnemy()
    {
        int random = Random.Range(3, 5);
        inkHand.SetTrigger("Drip" + random.ToString());

        // Set at once so no second rat is chosen during the 2.75 s before it appears.
        _elevatorEnemySpawned = true;

        monitors.SetTrigger("Rat");
        StartCoroutine("SpawnRat");
    }

    private IEnumerator SpawnRat()
    {
        yield return new WaitForSeconds(2.75f);

        // The spawn is skipped if this component was disabled during the wait.
        if (enabled)
        {
            Transform newEnemy = (Transform)Instantiate(vatRat, vat.transform.position + new Vector3(0f, 7f, 0f), Quaternion.Euler(35f,0f,0f));

            newEnemy.parent = transform.parent;

            newEnemy.GetComponent<EnemyVatRat>().elevator = elevator;
        }
    }

    private IEnumerator SpawnBat()
    {
        // StartCoroutine runs this part immediately, so all EnemyBat objects already in the scene
        // are destroyed when the first Lever2 fires.
        if (_firstBat)
        {
            EnemyBat[] bats = FindObjectsOfType<EnemyBat>();

            for (int i = 0; i < bats.Length; i++)
            {
                EnemyBat bat = bats[i];

                Destroy(bat.gameObject);
            }

            _firstBat = false;
        }

        yield return new WaitForSeconds(2.75f);

        if (enabled)
        {
            Transform newEnemy = (Transform)Instantiate(vatBat, vat.transform.position + new Vector3(0f, 7f, 0f), Quaternion.Euler(0f, 0f, 0f));

            newEnemy.parent = transform.parent;

            batsAlive = batsAlive + 1;
        }
    }


    private void SetControlPanelTarget(ControlPanelTarget target)
    {
        // Resets the reach and hit flags and the 1.2 s timer so Update runs the full sequence
        // again for the new target.
        currentTarget = target;
        _controlPanelDelayTimer = _controlPanelDelay;
        _hasHitTarget = false;
        _hasReachedTarget = false;
        evilFriend.executingCutsceneAction = true;
        evilFriend.cutsceneSpeedMod = 0.7f;

        switch (target)
        {
            case ControlPanelTarget.Lever1:
                evilFriend.WalkToPoint(friendWalkLever1.position);
                break;

            case ControlPanelTarget.Lever2:
                evilFriend.WalkToPoint(friendWalkLever2.position);
                break;

            case ControlPanelTarget.Button:
                evilFriend.WalkToPoint(friendWalkButton.position);
                break;

            case ControlPanelTarget.None:
                evilFriend.WalkToPoint(friendWalkDefault.position);
                break;
        }
    }

    private void OnEnable()
    {
        // Re-enabling the component lets a rat be chosen again even if one was marked pending.
        _elevatorEnemySpawned = false;
    }

    public void SetBossFled()
    {
        bossFled = true;
    }
}
