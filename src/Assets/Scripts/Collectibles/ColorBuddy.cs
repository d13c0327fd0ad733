/*
 * Runs a collectible color creature whose color comes from its id: it may start hidden, wait out
 * an appear delay, or sit behind a mask until nearby intimidating evil bushlings die. Awake counts
 * intimidators within 50 units and subscribes to "bushlingevil" messages, and OnBushlingKilled
 * decrements that count. When the count reaches zero, Update fades and removes the mask before
 * normal updates resume. A player collision collects it, either at once or after time scale
 * returns to 1, recording it in the save data, granting achievements and optionally starting a
 * cinematic.
 */
using UnityEngine;
using System.Collections;

public class ColorBuddy : CreatureMoving
{
    [HeaderAttribute("Color Buddy Variables")]
    public ColorBuddyID id;

    public GameObject ballColor;
    public GameObject[] spots;

    private Color _color;
    private EpicColor _epicColor;

    private bool _collected;

    public float appearDelay;
    public CreatureAction appearAction;
    private bool _appearing;

    public SimpleCutscene cutsceneInfo;

    public GameObject maskSprite;
    private bool _masked;
    private bool _unmasking;
    public int intimidators;
    public float _unmaskTimer;

    [HeaderAttribute("Debug")]
    public bool appearTrigger;
    public bool destroyIfCollected = true;

    protected override void Awake()
    {
        base.Awake();

        _epicColor = Constants.GetColorBuddyFromID(id);
        _color = EpicColors.GetColorFromEnum(_epicColor);
        
        if (currentAction == CreatureAction.Hiding)
        {
            animator.Play("Hidden");
            GetComponent<Rigidbody>().isKinematic = true;
        }

        if (maskSprite)
        {
            _masked = true;
            _unmaskTimer = 2;
            var bushlings = FindObjectsOfType<BushlingEvil>();
            foreach (var bushling in bushlings)
            {
                // Only flagged bushlings closer than 50 units count; each one killed later lowers
                // the count by one.
                if (bushling.colorBuddyIntimidator && Vector3.Distance(transform.position, bushling.transform.position) < 50f)
                    intimidators++;
            }
            Messenger.instance.Subscribe("bushlingevil", OnBushlingKilled);
        }
    }

    protected override void Start()
    {
        base.Start();

        // An already-collected buddy is removed on load unless destroyIfCollected is off.
        if (SaveGameManager.instance.saveData.collectedColorBuddies.Contains(_epicColor) && destroyIfCollected)
        {
            Destroy();
            return;
        }

        ballColor.GetComponent<MeshRenderer>().material.SetColor("_Color", _color);

        foreach (var spot in spots)
            spot.GetComponent<MeshRenderer>().material.SetColor("_Color", _color);
        
        if (attidude == CreatureAttitude.Frightened)
        {
            animator.Play("Hidden");
        }

        animator.logWarnings = false;
    }

    protected override void Update()
    {
        // The delay only counts down once the buddy is not hiding, and until it runs out nothing
        // else updates.
        if (currentAction != CreatureAction.Hiding && appearDelay > 0f)
        {
            appearDelay -= Time.deltaTime;
            return;
        }

        // Unmasking takes _unmaskTimer's 2 seconds: during the last second the mask alpha drops by
        // Time.deltaTime per frame, so from 1 it reaches about 0 over that second. Then the mask
        // is destroyed and the cinematic closed. Base updates are skipped throughout.
        if (maskSprite && _masked && intimidators <= 0)
        {
            if (_unmaskTimer > 0f)
            {
                _unmaskTimer -= Time.deltaTime;
                
                if (_unmaskTimer < 1f)
                {
                    if (!_unmasking)
                    {
                        _unmasking = true;
                        animator.SetTrigger("Unmask");
                    }
                    var render = maskSprite.GetComponent<Renderer>();
                    var color = render.material.color;
                    color.a -= Time.deltaTime;
                    render.material.color = color;
                }
            }
            else
            {
                Destroy(maskSprite);
                MainCamera.instance.EndCinematic(true);
                _masked = false;
            }
            return;
        }

        base.Update();

        if (appearTrigger)
        {
            appearTrigger = false;
            Appear();
        }
    }

    protected override void UpdateAlive()
    {
        base.UpdateAlive();

        if (Liquids.instance)
            Liquids.instance.CheckCollision(this);
    }

    public override void OnWater()
    {
        base.OnWater();

        if (currentAction == CreatureAction.Wandering)
            SetWanderTarget();
    }

    private void Collect()
    {
        Die();

        _collected = true;
        animator.SetTrigger("Collect");
        // The count is read before CollectColorBuddy is called, so the first-buddy achievement is
        // checked against the earlier total.
        if (SaveGameManager.instance.saveData.collectedColorBuddies.Count == 0)
            AchievementService.instance.EarnAchievement(GameAchievement.FirstColorBuddy, false);

        if (Constants.backTrackColorBuddies.Contains(id))
            AchievementService.instance.EarnAchievement(GameAchievement.BacktrackForItem, false);

        SaveGameManager.instance.CollectColorBuddy(_epicColor);
        ColorPicker.instance.Refresh();

        if (cutsceneInfo.enabled)
        {
            StartCoroutine(StartCinematic());
        }

    }

    public void Appear()
    {
        currentAction = appearAction;
        attidude = CreatureAttitude.Curious;
        GetComponent<Rigidbody>().isKinematic = false;
        animator.SetTrigger("Appear");
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (currentAction != CreatureAction.Hiding && !_collected && !_masked && collision.collider.tag == "Player")
        {
            // If time is slowed or paused, collection waits instead of happening mid-pause.
            if (Time.timeScale == 1f)
                Collect();
            else
                StartCoroutine(WaitCollect());
        }
    }

    private IEnumerator WaitCollect()
    {
        // Switching to Guarding takes the buddy out of wandering while it waits; only Hiding,
        // _collected or _masked block further collisions.
        currentAction = CreatureAction.Guarding;
        while (Time.timeScale != 1f)
        {
            yield return null;
        }

        // WaitForSeconds uses scaled time, so these 0.5 seconds pass only after time scale is back
        // to 1.
        yield return new WaitForSeconds(0.5f);

        Collect();
    }

    private IEnumerator StartCinematic()
    {
        // The cinematic starts at end of frame, after the Collect animation trigger has been set.
        yield return new WaitForEndOfFrame();
        if (cutsceneInfo.enabled)
        {
            MusicController.instance.ItemCollect();
            MainCamera.instance.StartCinematic(transform.position + cutsceneInfo.targetOffset, cutsceneInfo.zoomLevel, true, true, true);
        }
    }

    private IEnumerator UnmaskCinematic()
    {
        yield return new WaitForEndOfFrame();
        if (cutsceneInfo.enabled)
        {
            MainCamera.instance.StartCinematic(transform.position + cutsceneInfo.targetOffset, cutsceneInfo.zoomLevel, true, true, true);
        }
    }

    private void OnDestroy()
    {
        // Closes a cinematic started by collection; the color popup shows only when exactly one
        // buddy is recorded.
        if (cutsceneInfo.enabled && _collected)
        {
            MainCamera.instance.EndCinematic(true);
            if (SaveGameManager.instance.saveData.collectedColorBuddies.Count == 1 && GameScreen.instance.firstColorPopup)
                GameScreen.instance.WaitShowColorBuddyPopup();
        }

        // Messenger.instance is checked because it may already be gone while the scene is being
        // destroyed.
        if (Messenger.instance)
            Messenger.instance.Unsubscribe("bushlingevil", OnBushlingKilled);
    }

    private void OnBushlingKilled( Message message )
    {
        if (message.message == "killed")
        {
            var bushling = message.sender as BushlingEvil;
            if (bushling && bushling.colorBuddyIntimidator)
            {
                intimidators--;
                if (intimidators <= 0 && cutsceneInfo.enabled)
                {
                    StartCoroutine(UnmaskCinematic());
                }
            }
        }
    }
}
