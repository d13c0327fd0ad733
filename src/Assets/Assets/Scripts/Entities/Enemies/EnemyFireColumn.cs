/*
 * A stationary fire enemy that burns the player on every frame they stand in its attack trigger,
 * unless it is frozen or dying. Its health is copied onto an InteractableDestructable; once that
 * component stops allowing interaction, the column dies and its flames switch off. In the DLC,
 * each column has a puzzle ID built from the room, object name and position. Finishing death
 * records that ID in save data, and a column whose ID is already recorded destroys itself in
 * Awake.
 */
using UnityEngine;

public class EnemyFireColumn : Creature
{
    public FlamerockAttackTrigger attackTrigger;
    public float damage = 1f;

    public GameObject flames;

    InteractableDestructable _choppable;

    protected MusicController _musicContoller;

    /// <summary>
    /// Empty outside the DLC, so nothing is looked up or saved there.
    /// </summary>
    public string puzzleID { get { return (DLCManager.instance && DLCManager.instance.isDLC) ? (DLCManager.instance.currentRoom + gameObject.name + transform.position).ToLowerInvariant() : string.Empty; } }

    protected override void Awake()
    {
        // Returns before base.Awake, so an already completed column never initialises.
        if (DLCManager.instance && DLCManager.instance.isDLC && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID)) { Destroy(gameObject); return; }

        base.Awake();

        animator = transform.GetComponentInChildren<Animator>();

        _choppable = GetComponent<InteractableDestructable>();
        if (_choppable) { _choppable.maxHealth = (int)maxHealth; }

    }

    public void Hit()
    {
        animator.SetTrigger("Hit");
    }

    public void Explode()
    {
        animator.SetTrigger("Die");
        Die();

        _choppable.enabled = false;
        flames.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();

        if (_choppable)
        {
            if (currentAction == CreatureAction.Dying || currentAction == CreatureAction.Dead) { return; }

            if (_choppable.enabled && !_choppable.enableInteraction) //DESTROYED BY PLAYER
            {
                Die();
                _choppable.enabled = false;
                flames.SetActive(false);
            }
        }


        if (currentAction == CreatureAction.Frozen) { return; }

        if (attackTrigger.playerIsPresent)
        {
            // Called on every frame the player is inside the trigger, including while the column
            // is not yet marked dead.
            Player.instance.Hurt(damage, DamageSource.FlameRock);
        }
    }

    public override void PlayerJustSighted()
    {
        base.PlayerJustSighted();
        if (_musicContoller) { _musicContoller.QueueMusic(MusicQueue.Combat); }
    }

    public override void UpdatePlayerInSight()
    {
        // Only the first sighting matters: it queues combat music when a controller is set.
        if (!_playerSighted) { _playerSighted = true; PlayerJustSighted(); }

    }

    public override void OnIced()
    {
        base.OnIced();
        if (_animatorAudio) { _animatorAudio.audioSource.Stop(); }
    }

    public override void DeathComplete()
    {
        // The ID is added only once, and the DLC save is flagged so it gets written.
        if (DLCManager.instance && DLCManager.instance.isDLC && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID)) { SaveGameManager.instance.DLCneedsToSave = true; SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzleID); }
        base.DeathComplete();
    }
}
