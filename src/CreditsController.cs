/*
 * Plays the credits as a run of scenes, each shown through one of a set of cameras rendering into
 * a texture, while a book animation turns a page per scene. Scenes are started either by timed
 * coroutines launched together from Start or by "advance" messages on the "credits" channel. Each
 * scene after the first raises instructionIndex, which the camera and text scripts watch, and a
 * times entry past the last scene sets finished and shows the credits text. A "textfinished"
 * message closes the book and loads the title screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsController : MonoBehaviour
{
    public RuntimeAnimatorController controller;
    public AudioListener audioListener;

    public Transform chefPrefab;
    public Transform minerPrefab;
    public Transform scientistPrefab;
    public Transform fishermanPrefab;
    public Transform farmerPrefab;

    public Animator bookAnim;
    public Animator camAnim;

    public GameObject creditsContainer;
    public GameObject theEnd;

    public Animator glowAnim;

    public bool friendIsAlive;

    public Camera[] sceneCameras;

    public int instructionIndex;
    public int cameraIndex;

    public CreditsScene[] scenes;
    public float[] times;

    public bool advanceWithMessages;

    public bool compoundStartTimes;

    private float _compoundedTime;

    public float disableDelay = 3.0f;

    public static CreditsController instance;

    public RenderTexture[] textures;

    public bool finished;

    private void Awake()
    {
        instance = this;
        // Read in Awake so that stickmen asking for it in their Start already see the saved value.
        friendIsAlive = SaveGameManager.instance.saveData.friendSaved;
    }

    private void Start()
    {
        // An extra times entry beyond the scenes is allowed, since that index is the one that ends
        // the credits.
        if (times.Length < scenes.Length)
        {
            throw new UnityException("Number of scenes and number of timestamps don't match!");
        }

        if (!advanceWithMessages)
        {
            PlayScenes();
        }

        if (Messenger.instance)
        {
            Messenger.instance.Subscribe("credits", OnCreditsMessage);
        }
        bookAnim.speed = 0.5f;
        // WaitForSeconds uses scaled time, so the scene timings below need a time scale of 1.
        Time.timeScale = 1.0f;
    }

    public void PlayScenes()
    {
        // All coroutines start in the same frame, so every wait is measured from this call and not
        // from the previous scene.
        for (int i = 0; i < times.Length; i++)
        {
            StartCoroutine(PlayScene(i));
        }
    }

    public IEnumerator PlayScene(int index)
    {
        if (!finished)
        {
            // Example with times {2, 5}: scene 0 waits 2.5 s plus 1 s and plays at 3.5 s; scene 1
            // waits 4.5 s, fires the camera trigger, then plays at 5.5 s.
            if (compoundStartTimes)
            {
                if (_compoundedTime == 0)
                {
                    // The first scene gets a fixed 3.5 s lead-in; the coroutines run in index
                    // order, so index 0 always takes this branch.
                    _compoundedTime += 3.5f;
                }

                float oldTime = _compoundedTime;

                _compoundedTime += times[index];

                yield return new WaitForSeconds(oldTime - 1);

                if (index > 0 && camAnim)
                {
                    camAnim.SetTrigger("Next");
                }

                yield return new WaitForSeconds(1);
            }
            else
            {
                // Without compounding each entry is an absolute start time, not a duration.
                yield return new WaitForSeconds(times[index]);
            }

            PlaySceneImmediate(index);
        }
    }

    private void PlaySceneImmediate(int index)
    {
        if (scenes.Length > index)
        {
            // Cameras are reused in turn: with two cameras, scenes 0, 1, 2 use cameras 0, 1, 0.
            cameraIndex = index % sceneCameras.Length;

            scenes[index].gameObject.SetActive(true);
            scenes[index].Play();

            // Moving the listener makes the audio of the scene now playing the one heard.
            audioListener.transform.position = scenes[index].transform.position;

            sceneCameras[cameraIndex].enabled = true;

            if (index > 0)
            {
                bookAnim.speed = 1.0f;
                // Raising the index is what sends the camera script to its next target and lets
                // the "advance" message pick the following scene.
                instructionIndex++;

                if (sceneCameras[cameraIndex])
                {
                    sceneCameras[cameraIndex].targetTexture = textures[index % textures.Length];
                }

                StartCoroutine(DisablePreviousScene(index, cameraIndex));
                bookAnim.SetTrigger("Next");
            }
            else
            {
                bookAnim.enabled = true;
                glowAnim.enabled = true;
            }
        }
        else
        {
            // An index with no scene ends the credits; the counter is still raised so the camera
            // makes its last move.
            finished = true;
            instructionIndex++;
            creditsContainer.SetActive(true);

            bookAnim.SetTrigger("Next");
        }
    }

    private IEnumerator DisablePreviousScene(int index, int cameraIndex)
    {
        // The old scene stays visible for disableDelay seconds while the page turns.
        yield return new WaitForSeconds(disableDelay);

        scenes[index - 1].gameObject.SetActive(false);
        // With two cameras this picks the other camera, the one the previous scene used.
        sceneCameras[(cameraIndex + 1) % sceneCameras.Length].enabled = false;
    }

    private void OnCreditsMessage(Message m)
    {
        if (m.message == "advance")
        {
            // instructionIndex counts the scenes played after the first, so adding one gives the
            // next scene.
            PlaySceneImmediate(instructionIndex + 1);
        }

        if (m.message == "textfinished")
        {
            StartCoroutine(CloseBook());
        }
    }

    /// <summary>
    /// Takes about 8 s in all: camera move, 1 s, book and glow close, 4 s, the end shown, 3 s, then
    /// the title screen.
    /// </summary>
    private IEnumerator CloseBook()
    {
        camAnim.SetTrigger("Next");

        yield return new WaitForSeconds(1.0f);

        bookAnim.speed = 0.5f;
        bookAnim.SetTrigger("Next");
        glowAnim.SetTrigger("Next");

        yield return new WaitForSeconds(4.0f);

        theEnd.SetActive(true);

        yield return new WaitForSeconds(3.0f);

        SceneLoader.Load("TitleScreen");
    }

}
