/*
 * Plays scripted cutscenes made of timed instructions, stepping through them from FixedUpdate. A
 * cutscene can be started by object, list index or name, either directly or through "cutscene"
 * messages. Each step waits out the current instruction's delay, runs it through
 * ExecuteInstruction, and moves to the next one. An instruction can hold progress until a stickman
 * or the camera finishes, a "speech" complete message arrives, or FinishAction or an
 * "instructionfinished" message clears the wait. A start request made while another cutscene plays
 * is kept in a single queue slot, and that cutscene starts after Reset ends the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake, so other scripts can reach the controller from their own
    /// Start; OnDestroy clears it.
    /// </summary>
    public static CutsceneController instance;

    /// <summary>
    /// Actor slots indexed by casting a StickmanType to int; slot 0 is filled with the player in
    /// Start, and the others through AddStickman.
    /// </summary>
    public Stickman[] cutsceneActors = new Stickman[7];
    public string cutsceneName = "TestCutscene1";
    public List<Cutscene> cutscenes;
    /// <summary>
    /// Total time counted while nothing is being waited on; Reset sets it back to zero.
    /// </summary>
    public float cutsceneTime;
    /// <summary>
    /// Time since the current instruction became current, compared against that instruction's
    /// delay.
    /// </summary>
    public float instructionTime;
    public bool cutsceneIsActive;
    public int cutsceneIndex;
    public int instructionIndex;

    /// <summary>
    /// When set, the next FixedUpdate starts cutsceneName, or cutsceneIndex if that fails, and then
    /// clears the flag.
    /// </summary>
    public bool cutsceneTrigger;

    private Cutscene _currentCutscene;
    private CutsceneInstruction _currentInstruction;

    private bool _waitingForStickman; //If we are waiting to execute a new instruction
    private Stickman _waitingStickman;
    /// <summary>
    /// Set by camera instructions with waitForFinish; cleared by polling
    /// MainCamera.executingCutsceneAction.
    /// </summary>
    private bool _waitingForCamera;

    /// <summary>
    /// Cleared only by a "speech" message whose text is "complete".
    /// </summary>
    private bool _waitingForSpeech;

    /// <summary>
    /// Cleared only by FinishAction or a "cutscene" message whose text is "instructionfinished".
    /// </summary>
    private bool _waitingForActionFinished;

    private AudioSource _audioSource;

    /// <summary>
    /// Holds one cutscene to start after the active one ends; a later request replaces an earlier
    /// one.
    /// </summary>
    private Cutscene _queuedCutscene;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        cutsceneActors[0] = Player.instance;

        _audioSource = GetComponent<AudioSource>();

        // Cutscenes under this object are added to any that are already assigned in the list.
        Cutscene[] tempCutscenes = GetComponentsInChildren<Cutscene>();
        foreach (Cutscene cutscene in tempCutscenes)
        {
            cutscenes.Add(cutscene);
        }

        //Subscribe to messenger
        Messenger.instance.Subscribe("loadlevel", OnLoadLevelMessage);
        Messenger.instance.Subscribe("cutscene", OnCutsceneMessage);
        Messenger.instance.Subscribe("speech", OnSpeechMessage);
    }

    private void FixedUpdate()
    {
        // Speech and action waits stop all progress, including the timers, until their messages
        // arrive.
        if (cutsceneIsActive)
        {
            if (!_waitingForSpeech && !_waitingForActionFinished)
            {
                //If we not waiting for anything
                if (!_waitingForStickman && !_waitingForCamera)
                {
                    // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so both
                    // timers advance once per physics step.
                    cutsceneTime += Time.deltaTime;
                    instructionTime += Time.deltaTime;

                    float time = _currentInstruction.time;

                    // While skipping, every delay counts as zero, so one instruction runs per
                    // physics step unless a wait holds it.
                    if(MainCamera.instance.skippingCutscene) { time = 0f; }

                    if (instructionTime >= time) //If time has elapsed
                    {
                        // Keeps the instruction that is about to run, so the code can detect
                        // whether running it switched to a different instruction.
                        CutsceneInstruction currentInstruction = _currentInstruction;

                        ExecuteInstruction(_currentInstruction);
                        // If running the instruction moved to a different instruction,
                        // ExecuteInstruction has already raised the index to 1. Putting it back to
                        // 0 and dropping this instruction's waits lets the new cutscene start from
                        // its first instruction.
                        if (_currentInstruction != currentInstruction)
                        {
                            instructionIndex = 0;
                            _waitingForStickman = false;
                            _waitingStickman = null;
                            _waitingForCamera = false;
                            return;
                        }

                        //If we have another instruction
                        if (_currentCutscene.instructions.Count > instructionIndex)
                        {
                            _currentInstruction = _currentCutscene.instructions[instructionIndex];
                            // The next delay counts from this point, but the timer does not
                            // advance while this instruction's wait is pending, so in practice the
                            // delay counts from the end of the wait.
                            instructionTime = 0f;
                        }
                        else //If no more instructions end it
                        {
                            // Reset leaves _queuedCutscene as it is, which lets the queued
                            // cutscene start right after it.
                            Reset();
                            if (_queuedCutscene)
                            {
                                StartCutscene(_queuedCutscene);
                                _queuedCutscene = null;
                            }
                        }
                    }
                }
                else // If we are waiting for something
                {
                    //If the stickman is done executing their action
                    if ((_waitingForStickman && !_waitingStickman.executingCutsceneAction)
                        || (_waitingForCamera && !MainCamera.instance.executingCutsceneAction))
                    {
                        _waitingForStickman = false;
                        _waitingStickman = null;
                        _waitingForCamera = false;
                    }
                }
            }
        }

        if (cutsceneTrigger)
        {
            // StartCutscene(string) also returns false when another cutscene is active, so the
            // index fallback is tried in that case too.
            if (!StartCutscene(cutsceneName))
            {
                StartCutscene(cutsceneIndex);
            }
            cutsceneTrigger = false;
        }
    }

    /// <summary>
    /// Returns true only when the cutscene actually starts. A null cutscene logs an error and calls
    /// Reset.
    /// </summary>
    public bool StartCutscene(Cutscene cutscene)
    {
        //If cutscene exists return true
        if (cutscene)
        {
            //If a cutscene is already playing return
            if (cutsceneIsActive)
            {
                //We're already playing that one :)
                if(_currentCutscene != cutscene)
                {
                    _queuedCutscene = cutscene;
                }
                return false;
            }

            if (DrawingManager.instance && 
                DrawingManager.instance.currentDrawing && !DrawingManager.instance.intro)
                DrawingManager.instance.CancelCurrentDrawing(gameObject);

            // Cutscenes always play at normal speed; the time scale is restored through
            // GameScreen.
            if (Time.timeScale != 1.0f)
            {
                GameScreen.instance.SetTimeScale(1.0f);
            }

            instructionIndex = 0;
            _currentCutscene = cutscene;

            // The first instruction's delay counts from instructionTime, which is not cleared
            // here; Reset clears it when a cutscene ends.
            _currentInstruction = _currentCutscene.instructions[instructionIndex];

            cutsceneIsActive = true;

            if (Player.instance)
            {
                Player.instance.CancelAction();
            }

            // The first viewing of a skippable cutscene is recorded in the save data and saved at
            // once, and no skip button is shown. The button only appears on later viewings.
            if (cutscene.skippable)
            {
                if(SaveGameManager.instance.saveData.cutscenesSeen.Contains(cutscene.name))
                {
                    StartCoroutine(WaitShowCutsceneButton(cutscene.skipDelay));
                }
                else
                {
                    SaveGameManager.instance.saveData.cutscenesSeen.Add(cutscene.name);
                    SaveGameManager.instance.SaveGameData();
                }
            }

            return true;
        }

        Debug.LogError("You dummy! That's a null cutscene!");
        Reset();
        return false;
    }

    /// <summary>
    /// Polls once per frame until GameScreen exists, then shows the skip button with the given
    /// delay and stops.
    /// </summary>
    public IEnumerator WaitShowCutsceneButton(float delay)
    {
        while (true)
        {
            if (GameScreen.instance)
            {
                GameScreen.instance.ShowSkipCutscenButton(delay);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// For example, with 4 cutscenes, index 3 starts the last one, and index 4 logs an error and
    /// calls Reset.
    /// </summary>
    public bool StartCutscene(int index)
    {
        if (cutscenes.Count > index)
        {
            cutsceneIndex = index;
            return StartCutscene(cutscenes[cutsceneIndex]);
        }

        Debug.LogError("You dummy! There isn't a cutscene at index " + index + "!");
        Reset();
        return false;
    }

    /// <summary>
    /// Matches against each cutscene component's object name, and the first match in list order
    /// wins.
    /// </summary>
    public bool StartCutscene(string name)
    {
        for (int i = 0; i < cutscenes.Count; i++)
        {
            if (cutscenes[i].name == name)
            {
                return StartCutscene(cutscenes[i]);
            }
        }

        Debug.LogError("You dummy! There isn't a cutscene named " + name + "!");
        Reset();
        return false;
    }

    /// <summary>
    /// Runs one instruction's effects in a fixed order: music queue changes, the type-specific
    /// action, the message, the sound, method calls, and then enabling and disabling objects. Its
    /// last step advances instructionIndex, which FixedUpdate relies on.
    /// </summary>
    public void ExecuteInstruction(CutsceneInstruction instruction)
    {
        //Handle Music Stuff
        if (instruction.queueMusic.Length > 0)
        {
            for (int i = 0; i < instruction.queueMusic.Length; i++)
            {
                MusicController.instance.QueueMusic(instruction.queueMusic[i]);
            }
        }
        if (instruction.dequeueMusic.Length > 0)
        {
            for (int i = 0; i < instruction.dequeueMusic.Length; i++)
            {
                MusicController.instance.DequeueMusic(instruction.dequeueMusic[i]);
            }
        }

        switch (instruction.instructionType)
        {
            case CutsceneInstructionType.Camera:
                MainCamera.instance.ExecuteInstruction(instruction);
                if (instruction.waitForFinish)
                {
                    _waitingForCamera = true;
                }
                break;
            case CutsceneInstructionType.Animator:
                //Check for target
                GameObject target = instruction.animInfo.target;
                if (target)
                {
                    // Only active animators on the target and its children are affected, and each
                    // one gets the same change.
                    Animator[] animators = target.GetComponentsInChildren<Animator>();
                    foreach (Animator anim in animators)
                    {
                        if (anim)
                        {
                            // While a skip is in progress, the "CutsceneSkip" trigger is set
                            // instead of the configured change.
                            if(MainCamera.instance.skippingCutscene && instruction.animInfo.useSkipTrigger)
                            {
                                anim.SetTrigger("CutsceneSkip");
                            }
                            else
                            {
                                if(instruction.animInfo.useSkipTrigger)
                                {
                                    // Starts a watcher that fires "CutsceneSkip" if a skip begins
                                    // after this change is applied.
                                    StartCoroutine(AnimatorSpecialSkip(anim));
                                }

                                //Based on the type change it
                                switch (instruction.animInfo.type)
                                {
                                    case AnimatorCutsceneAction.Bool:
                                        anim.SetBool(instruction.animInfo.animVarName, instruction.animInfo.animBool);
                                        break;
                                    case AnimatorCutsceneAction.Float:
                                        anim.SetFloat(instruction.animInfo.animVarName, instruction.animInfo.animFloat);
                                        break;
                                    case AnimatorCutsceneAction.Int:
                                        anim.SetInteger(instruction.animInfo.animVarName, instruction.animInfo.animInt);
                                        break;
                                    case AnimatorCutsceneAction.Clip:
                                        anim.Play(instruction.animInfo.animVarName);
                                        break;
                                    // Any other action type, such as a plain trigger, sets a
                                    // trigger named by animVarName.
                                    default:
                                        anim.SetTrigger(instruction.animInfo.animVarName);
                                        break;
                                }
                            }
                        }
                    }
                }
                break;
             case CutsceneInstructionType.Stickman:
                // The stickman slot is chosen by casting the instruction's StickmanType to int, so
                // that slot must already hold an actor.
                cutsceneActors[(int)instruction.stickmanInfo.stickmanType].ExecuteInstruction(instruction);
                if (instruction.waitForFinish)
                {
                    // Speech waits end through the "speech" message rather than by polling the
                    // actor.
                    if(instruction.stickmanInfo.type == StickmanCutsceneAction.Speech)
                    {
                        _waitingForSpeech = true;
                    }
                    else
                    {
                        _waitingForStickman = true;
                        _waitingStickman = cutsceneActors[(int)instruction.stickmanInfo.stickmanType];
                    }
                }
                break;
            case CutsceneInstructionType.None:
                // Instructions of type None can still block until FinishAction or an
                // "instructionfinished" message.
                if (instruction.waitForFinish)
                {
                    _waitingForActionFinished = true;
                }
                break;
        }

        //Check for messenger
        if (!string.IsNullOrEmpty(instruction.messengerInfo.key))
        {
            Messenger.instance.Publish(instruction.messengerInfo.key, new Message(this, instruction.messengerInfo.message));
        }

        // Sounds are not played while a skip is in progress.
        if (instruction.audioClip != null && !MainCamera.instance.skippingCutscene)
        {
            _audioSource.PlayOneShot(instruction.audioClip);
        }

        if (instruction.callMethods != null && instruction.callMethods.Count > 0)
        {
            EventDelegate.Execute(instruction.callMethods);
        }

        if (instruction.enable != null && instruction.enable.Count > 0)
        {
            foreach (GameObject obj in instruction.enable)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
        }
        // The disable list runs after the enable list, so an object that appears in both ends up
        // inactive.
        if (instruction.disable != null && instruction.disable.Count > 0)
        {
            foreach (GameObject obj in instruction.disable)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
        }

        instructionIndex++;
    }

    /// <summary>
    /// Checks once per frame until the camera leaves the cutscene; if a skip begins first, it fires
    /// "CutsceneSkip" once and stops.
    /// </summary>
    private IEnumerator AnimatorSpecialSkip(Animator anim)
    {
        bool check = true;

        while (check)
        {
            check = MainCamera.instance.inCutscene;
            if(MainCamera.instance.skippingCutscene)
            {
                anim.SetTrigger("CutsceneSkip");
                check = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Ends the cutscene and restores speed modifiers for every actor and the camera. It leaves the
    /// wait flags, the current instruction and the queued cutscene as they are.
    /// </summary>
    public void Reset()
    {
        instructionIndex = 0;
        cutsceneTime = 0f;
        instructionTime = 0f;
        cutsceneIsActive = false;
        _currentCutscene = null;

        //Reset cutscene speed mods
        foreach (Stickman stickman in cutsceneActors)
        {
            if (stickman != null)
            {
                stickman.cutsceneSpeedMod = 1f;
            }
        }
        MainCamera.instance.SetSpeedMod(1f);

        cutsceneTrigger = false;
    }

    public void AddStickman(Stickman stickman, int index)
    {
        cutsceneActors[index] = stickman;
    }

    private void OnDestroy()
    {
        instance = null;

        // Unsubscribes only while the messenger still exists, since it may be destroyed first
        // during teardown.
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("loadlevel", OnLoadLevelMessage);
            Messenger.instance.Unsubscribe("cutscene", OnCutsceneMessage);
            Messenger.instance.Unsubscribe("speech", OnSpeechMessage);
        }
    }

    /// <summary>
    /// Any text other than "instructionfinished" is treated as the name of a cutscene to start.
    /// </summary>
    private void OnCutsceneMessage(Message message)
    {
        if(message.message == "instructionfinished")
        {
            _waitingForActionFinished = false;
        }
        else
        {
            StartCutscene(message.message);
        }
    }

    public void FinishAction()
    {
        _waitingForActionFinished = false;
    }

    private void OnLoadLevelMessage(Message message)
    {
        // The message text is used as the scene name to load.
        SceneLoader.Load(message.message);
    }

    private void OnSpeechMessage(Message message)
    {
        if (message.message == "complete")
        {
            _waitingForSpeech = false;
        }
    }

    public void ChangeStickmanMood(StickmanType stickman, StickmanVariant mood)
    {
        cutsceneActors[(int)stickman].SetStickman(mood, true);
    }

    /// <summary>
    /// Returns false and changes nothing if the cutscene is already in the list.
    /// </summary>
    public bool TryAddCutscene(Cutscene cutscene)
    {
        if (!cutscenes.Contains(cutscene))
        {
            cutscenes.Add(cutscene);
            return true;
        }
        return false;
    }
}
