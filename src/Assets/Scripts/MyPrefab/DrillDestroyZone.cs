/*
 * Breaks a wall when a drill cart drives into this trigger. Entry slows the cart, starts the
 * destroyTime countdown, optionally runs a cutscene with enemy clean-up, marks the cart as
 * destroying when destroyDrill is set, shows the particle containers, plays the drilling audio and
 * shakes the camera. DestroyWall runs when the countdown ends or the cart leaves the trigger,
 * whichever comes first; it sets _destroyed, which stops both triggers from acting again.
 */
using System.Collections.Generic;
using UnityEngine;
public class DrillDestroyZone : MonoBehaviour
{
    public GameObject wall;
    public Cutscene playOnEnter;
    public float destroyTime = 5f;
    /// <summary>
    /// When set, the cart is put into destroying mode on entry and Break is called on it when the
    /// wall falls.
    /// </summary>
    public bool destroyDrill;
    AudioSource _audioSource;
    bool _destroying;
    bool _destroyed;
    DrillCart _drill;
    public GameObject[] particleContainers;
    public AudioClip wallDestroySound;
    public List<EventDelegate> callMethods = new List<EventDelegate>();
    public bool secret;
    // Use this for initialization
    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_destroying)
        {
            destroyTime -= Time.deltaTime;
            if (destroyTime <= 0f)
            {
                DestroyWall();
                _destroying = false;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Drill" && !_destroyed)
        {
            DrillCart cart = other.GetComponent<DrillCart>();
            if (cart)
            {
                _drill = cart;
                _drill.slow = true;
                _destroying = true;

                // With a cutscene assigned, the puzzle controller is disabled, every EnemyBat is
                // killed, and every enabled EnemyVatBat and every EnemyVatRat is destroyed.
                if (playOnEnter)
                {
                    CutsceneController.instance.StartCutscene(playOnEnter);
                    PuzzleControllerLevel3Bottom puzzle = FindObjectOfType<PuzzleControllerLevel3Bottom>();
                    if (puzzle)
                    {
                        puzzle.enabled = false;
                    }
                    else
                    {
                        Debug.Log("No puzzle controller found!!!");
                    }
                    EnemyBat[] bats = FindObjectsOfType<EnemyBat>();
                    for (int i = 0; i < bats.Length; i++)
                    {
                        bats[i].Die();
                    }

                    EnemyVatBat[] vatBats = FindObjectsOfType<EnemyVatBat>();
                    for (int i = 0; i < vatBats.Length; i++)
                    {
                        if (vatBats[i].enabled)
                        {
                            Destroy(vatBats[i].gameObject);
                        }
                    }

                    EnemyVatRat[] rats = FindObjectsOfType<EnemyVatRat>();
                    for (int i = 0; i < rats.Length; i++)
                    {
                        Destroy(rats[i].gameObject);
                    }
                }

                if (destroyDrill)
                {
                    _drill.destroying = true;
                }

                if (particleContainers.Length > 0)
                {
                    foreach (GameObject container in particleContainers)
                    {
                        container.SetActive(true);
                    }
                }

                _audioSource.Play();
                MainCamera.instance.Shake(0.05f, 10f);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Drill" && !_destroyed)
        {
            DestroyWall();
        }
    }

    public void DestroyWall()
    {
        MainCamera.instance.Shake(0.1f, 1f);
        _audioSource.Stop();
        _audioSource.PlayOneShot(wallDestroySound);
        _destroying = false;
        // Each child of the wall has its active state flipped, so visible pieces hide and inactive
        // ones appear.
        foreach (Transform child in wall.transform)
        {
            child.gameObject.SetActive(!child.gameObject.activeInHierarchy);
        }
        _destroyed = true;

        // _drill stays null when DestroyWall is reached without a cart having entered, so this
        // check guards the cart updates.
        if (_drill)
        {
            _drill.slow = false;
            if (destroyDrill)
            {
                _drill.Break();
            }
        }
        if (secret)
        {
            if (MusicController.instance)
            {
                MusicController.instance.SecretFind();
            }
        }
        // Registered delegates run last, after the wall and cart have been updated.
        if (callMethods != null && callMethods.Count > 0)
        {
            EventDelegate.Execute(callMethods);
        }
    }
}
