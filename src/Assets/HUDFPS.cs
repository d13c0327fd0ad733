/*
 * Averages the per-frame rate over each updateInterval window, then publishes it to FPS, the
 * optional text and a read-once flag; with showAverage it also keeps a running mean of all nonzero
 * window results.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    // Update frequency in seconds.
    public float updateInterval = 0.5f;
    public float FPS; //holds average FPS between updates
    public float averageFPS;
    public bool showAverage;
    private float _accum;

    private int _frames;

    private float _timeleft;

    private bool _justUpdated;
    /// <summary>
    /// The first read after a refresh returns true and clears the flag, so only one reader sees
    /// each refresh.
    /// </summary>
    public bool JustUpdated
    {
        get
        {
            if (_justUpdated)
            {
                _justUpdated = false;
                return true;
            }

            return false;
        }
    }

    private int _updateCounter;
    private float _totalfps;

    public GUIText guiText;
    // Use this for initialization
    private void Start()
    {
        guiText = GetComponent<GUIText>();

        _timeleft = updateInterval;

        if (guiText)
        {
            //Set FPS active based on save data
            if (SaveGameManager.fpsEnabled != gameObject.activeInHierarchy)
            {
                guiText.enabled = SaveGameManager.fpsEnabled;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        _timeleft -= Time.deltaTime;
        // Each frame adds timeScale/deltaTime: 30 frames of 1/60 s at scale 1 fill a 0.5 s window
        // with a sum of 1800, and 1800/30 gives 60.
        _accum += Time.timeScale / Time.deltaTime;
        ++_frames;

        if (_timeleft <= 0.0)
        {
            FPS = _accum / _frames;
            string format = string.Format("{0:F2} FPS", FPS);
            _timeleft = updateInterval;
            _accum = 0f;
            _frames = 0;
            _justUpdated = true;
            if (showAverage && FPS != 0)
            {
                format += " - ";
                // These totals are never reset, so windows of 60 and 50 give an average of 55.
                _totalfps += FPS;
                _updateCounter ++;
                averageFPS = _totalfps / _updateCounter;
                format += string.Format("{0:F2} Average", averageFPS);
            }

            if (guiText)
            {
                guiText.text = format;
            }
        }
    }
}
