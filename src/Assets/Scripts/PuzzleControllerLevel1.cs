/*
 * Coordinates level 1 through Messenger channels. As trees glow, the clouds thin and the ground
 * and background shift from the evil color toward the good one; a secret stickman is awarded when
 * all trees glow. Killing every rat counted at Start makes the level safe and reopens NPC speech.
 * Pit rat and watering-can messages change the five NPCs' moods, sounds and text. Start fixes the
 * object sets and subscribes the handlers, and OnDestroy removes them.
 */
using UnityEngine;

public class PuzzleControllerLevel1 : MonoBehaviour 
{
    public NPC scientist;
    public NPC chef;
    public NPC miner;
    public NPC farmer;
    public NPC fisherman;

    public Color evilGroundColor;
    public Color goodGroundColor;

    public Renderer[] tintableGround;

    private TreeBehavior[] _trees;
    private int _totalTrees;

    private bool _allTreesGlowing;
    private bool _safe;
    private int _totalRats;
    private int _ratsKilled;
    private Cloud[] _clouds;

    public Cutscene chefHeartCutscene;
    public Checkpoint finalCheckPoint;

    public AudioClip farmerGreet;
    public AudioClip chefCelebrate;
    public AudioClip minerGreet;
    public AudioClip scientistGreet;
    public AudioClip fishermanGreet;
    public AudioClip farmerPanic;
    public AudioClip chefPanic;
    public AudioClip minerPanic;
    public AudioClip scientistPanic;
    public AudioClip fishermanPanic;

    public TextAsset treeRewardStickman;

    void Start()
    {
        // Trees, clouds and rats are found once here; objects created later are neither counted
        // nor faded.
        _trees = FindObjectsOfType<TreeBehavior>();
        _clouds = FindObjectsOfType<Cloud>();

        _totalTrees = _trees.Length;
        _totalRats = FindObjectsOfType<EnemyRat>().Length;

        Messenger.instance.Subscribe("tree", OnTreeMessage);
        Messenger.instance.Subscribe("rat", OnRatMessage);
        Messenger.instance.Subscribe("pitrat", OnPitRatMessage);
        Messenger.instance.Subscribe("level1", OnLevel1Message);

        // The level opens fully in the evil color.
        MainCamera.instance.SetBackgroundColor(evilGroundColor);

        for (int i = 0; i < tintableGround.Length; i++)
        {
            tintableGround[i].material.color = evilGroundColor;
        }
    }

    private void OnTreeMessage(Message message)
    {
        if (!_allTreesGlowing && message.message == "glow")
        {
            // The count is a float so the division below gives a fraction rather than an integer
            // result.
            float greenTrees = 0;
            bool allGreen = true;

            // Every tree is recounted on each glow message, so the result does not depend on how
            // many messages arrive.
            foreach (TreeBehavior tree in _trees)
            {
                if (!tree.glowing)
                {
                    allGreen = false;
                }
                else
                {
                    greenTrees++;
                }
            }

            // For example, 3 of 4 trees glowing gives 0.75. That value goes to every cloud and
            // blends the ground 75% toward goodGroundColor.
            float greenPerc = greenTrees / _totalTrees;

            foreach (Cloud cloud in _clouds)
            {
                // Clouds destroyed since Start fail the Unity null check and are skipped.
                if (cloud)
                    cloud.SetFadeProgress(greenPerc);
            }

            Color newGroundColor = Color.Lerp(evilGroundColor, goodGroundColor, greenPerc);
            MainCamera.instance.SetBackgroundColor(newGroundColor);

            for (int i = 0; i < tintableGround.Length; i++)
            {
                tintableGround[i].material.color = newGroundColor;
            }

            // Colors update on every glow, but the reward and unsubscribe happen only once all
            // trees glow.
            if (!allGreen) return;

            _allTreesGlowing = true;
            GameScreen.instance.GiveSecretStickman(treeRewardStickman);

            if (Messenger.instance)
                Messenger.instance.Unsubscribe("tree", OnTreeMessage);
        }
    }

    private void OnRatMessage(Message message)
    {
        // Only "killed" raises the count, but any rat message rechecks the threshold. With no rats
        // in the scene, the first rat message makes the level safe.
        if (message.message == "killed")
        {
            _ratsKilled++;
        }

        // The _safe flag stops SetSafe from running twice through this path.
        if (_ratsKilled >= _totalRats && !_safe)
        {
            SetSafe();
        }
    }

    /// <summary>
    /// Public, so it can also be called directly. It marks the level safe, requests the safe
    /// cutscene, stops listening for rats and re-enables NPC proximity speech.
    /// </summary>
    public void SetSafe()
    {
        _safe = true;

        if (Messenger.instance)
        {
            Messenger.instance.Publish("cutscene", new Message(this, "Level1SafeCutscene"));
            Messenger.instance.Unsubscribe("rat", OnRatMessage);
        }

        farmer.speechTrigger.ignore = false;

        chef.speechTrigger.ignore = false;

        // The miner's ignore flag is left as it is. His animation is turned off, he uses idle text
        // and he can speak again without retriggering.
        miner.speechTrigger.showAnimation = false;
        miner.speechTrigger.useIdleText = true;
        miner.speechTrigger.soundOnShow = minerGreet;
        miner.speechTrigger.requireRetrigger = false;

        scientist.speechTrigger.ignore = false;
        scientist.speechTrigger.useIdleText = true;
        scientist.speechTrigger.soundOnShow = scientistGreet;

        fisherman.speechTrigger.ignore = false;
        fisherman.speechTrigger.useIdleText = true;
        fisherman.speechTrigger.soundOnShow = fishermanGreet;
    }

    private void OnPitRatMessage(Message message)
    {
        switch (message.message)
        {
            // When a pit rat appears, all five NPCs turn sad, with panic sounds and a warning.
            case "appear":
                chef.SetStickman(StickmanVariant.Sad, true);
                chef.speechTrigger.soundOnShow = chefPanic;
                chef.speechTrigger.useIdleText = false;
                chef.speechBubble.SetTextKey("WatchOut", 36);
                farmer.SetStickman(StickmanVariant.Sad, true);
                farmer.speechTrigger.soundOnShow = farmerPanic;
                farmer.speechTrigger.useIdleText = false;
                farmer.speechBubble.SetTextKey("WatchOut", 36);
                scientist.SetStickman(StickmanVariant.Sad, true);
                scientist.speechTrigger.soundOnShow = scientistPanic;
                scientist.speechTrigger.useIdleText = false;
                scientist.speechBubble.SetTextKey("WatchOut", 36);
                miner.SetStickman(StickmanVariant.Sad, true);
                miner.speechTrigger.soundOnShow = minerPanic;
                miner.speechTrigger.useIdleText = false;
                miner.speechBubble.SetTextKey("WatchOut", 36);
                fisherman.SetStickman(StickmanVariant.Sad, true);
                fisherman.speechTrigger.soundOnShow = fishermanPanic;
                fisherman.speechTrigger.useIdleText = false;
                fisherman.speechBubble.SetTextKey("WatchOut", 36);
                break;

            case "complete":
                 // This is cleared whether or not the level is safe.
                 finalCheckPoint.levelReload = null;
                // The celebration only happens if all rats were already killed.
                if (_safe)
                {
                    CutsceneController.instance.StartCutscene(chefHeartCutscene);

                    // The default is set before SetVariantToDefault so the happy look stays when
                    // the NPC later reverts to its default.
                    chef.defaultVariant = StickmanVariant.Happy;
                    chef.SetVariantToDefault();
                    chef.speechTrigger.soundOnShow = chefCelebrate;
                    chef.speechTrigger.useIdleText = false;
                    chef.speechBubble.SetTextKey("Thanks", 36);

                    farmer.defaultVariant = StickmanVariant.Happy;
                    farmer.SetVariantToDefault();
                    farmer.speechTrigger.soundOnShow = farmerGreet;
                    farmer.speechTrigger.useIdleText = false;
                    farmer.speechBubble.SetTextKey("Thanks", 36);

                    scientist.defaultVariant = StickmanVariant.Happy;
                    scientist.SetVariantToDefault();
                    scientist.speechTrigger.soundOnShow = scientistGreet;
                    scientist.speechTrigger.useIdleText = false;
                    scientist.speechBubble.SetTextKey("Thanks", 36);

                    miner.defaultVariant = StickmanVariant.Happy;
                    miner.SetVariantToDefault();
                    miner.speechTrigger.soundOnShow = minerGreet;
                    miner.speechTrigger.useIdleText = false;
                    miner.speechBubble.SetTextKey("Thanks", 36);

                    fisherman.defaultVariant = StickmanVariant.Happy;
                    fisherman.SetVariantToDefault();
                    fisherman.speechTrigger.soundOnShow = fishermanGreet;
                    fisherman.speechTrigger.useIdleText = false;
                    fisherman.speechBubble.SetTextKey("Thanks", 36);
                }
                break;
        }
    }

    private void OnLevel1Message(Message message)
    {
        switch (message.message)
        {
            // This message is published by the farmer-tree sequence: the farmer gives thanks while
            // the others warn.
            case "wateringcan":
                chef.speechTrigger.useIdleText = false;
                chef.speechBubble.SetTextKey("BeCareful", 36);
                farmer.speechTrigger.soundOnShow = farmerGreet;
                farmer.speechTrigger.useIdleText = false;
                farmer.speechBubble.SetTextKey("Thanks", 36);
                scientist.speechTrigger.useIdleText = false;
                scientist.speechBubble.SetTextKey("BeCareful", 36);
                miner.speechTrigger.useIdleText = false;
                miner.speechBubble.SetTextKey("BeCareful", 36);
                fisherman.speechTrigger.useIdleText = false;
                fisherman.speechBubble.SetTextKey("BeCareful", 36);
                break;
        }
    }

    void OnDestroy()
    {
        // Unsubscribing is skipped when the messenger no longer exists.
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("level1", OnLevel1Message);
            Messenger.instance.Unsubscribe("tree", OnTreeMessage);
            Messenger.instance.Unsubscribe("rat", OnRatMessage);
            Messenger.instance.Unsubscribe("pitrat", OnPitRatMessage);
        }
    }
}
