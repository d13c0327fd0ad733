/*
 * Starts the app's shared services once and keeps this object alive across scene loads. Awake
 * destroys any extra copy, then adds a SteamManager object with SteamPause, picks the localization
 * language, starts ads, loads saved data and initializes the analytics, sharing, achievement and
 * purchase singletons. On non-WP8 platforms a coroutine waits until both save loads have been
 * tried before scheduling a local notification; on WP8 that happens when level 3 loads. Update
 * drives the sharing service every frame, and resuming the app re-reads drawing data.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Heyzap;
using UnityEngine;

public class Startup : MonoBehaviour
{
    private string _lastError;

    private void Awake()
    {
        Debug.Log("deviceName: " + SystemInfo.deviceName);
        Debug.Log("deviceType: " + SystemInfo.deviceType);
        Debug.Log("deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier);
        Debug.Log("deviceModel: " + SystemInfo.deviceModel);

        // The count includes this instance, so more than one means an earlier Startup already
        // survived a scene load; the new copy removes itself before anything below runs, which
        // keeps every service initialized once.
        if (FindObjectsOfType<Startup>().Count() > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            Debug.Log("SystemInfo.deviceModel = " + SystemInfo.deviceModel);
                Debug.Log("SystemInfo.deviceName = " + SystemInfo.deviceName);
                Debug.Log("SystemInfo.deviceType = " + SystemInfo.deviceType);
                Debug.Log("SystemInfo.deviceUniqueIdentifier = " + SystemInfo.deviceUniqueIdentifier);

                var manager = new GameObject().AddComponent<SteamManager>();
                // SteamPause lives on the SteamManager object, so it exists only after this point.
                manager.gameObject.AddComponent<SteamPause>();
                manager.name = "SteamManager";

                SetLanguage();

                HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

                // The load flags polled by WaitSetLocalNotification are expected to be set by this
                // load.
                SaveGameManager.instance.LoadFromPlayerPrefs();

                AnalyticsService.instance.Initialize();
                SharingService.instance.Initialize();
                AchievementService.instance.Initialize();
                PurchaseService.instance.Initialize();

                // On WP8 the notification is deferred to OnLevelWasLoaded instead, and the frame
                // rate is capped at 60 there only.
                if (Application.platform != RuntimePlatform.WP8Player)
                {
                    StartCoroutine(WaitSetLocalNotification());
                }
                else
                {
                    Application.targetFrameRate = 60;
                }

                // Keeps Update, OnLevelWasLoaded and OnApplicationPause firing in every later
                // scene.
                DontDestroyOnLoad(gameObject);
            }
    }

    private IEnumerator WaitSetLocalNotification()
    {
        // Polls once per frame until both load attempts report done, so timesOpened is read only
        // after loading has been tried.
        while (!SaveGameManager.instance.triedToLoadDrawingData || !SaveGameManager.instance.triedToLoadSaveData)
        {
            yield return null;
        }

        SetLocalNotification();
    }

    private void SetLocalNotification()
    {
        // A count of 0 or 1 schedules a reminder seven days ahead and increments it: 0 schedules
        // and becomes 1, 1 schedules again and becomes 2, and from 2 on nothing is scheduled.
        if (SaveGameManager.instance.saveData.timesOpened <= 1)
        {
            LocalNotificationService.instance.CreateNotification(DateTime.Now.AddDays(7d), Localization.Get("LocalNotification"));
            SaveGameManager.instance.saveData.timesOpened++;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        SharingService.instance.Update();
    }

    private void OnLevelWasLoaded(int level)
    {
        Debug.Log("Level Loaded: " + level);
        if (Application.platform == RuntimePlatform.WP8Player && level == 3)
        {
            SetLocalNotification();
        }

        AnalyticsService.instance.TrackLevel();
    }

    private void OnApplicationPause(bool paused)
    {
        // Runs only on resume (paused false), handing the file read of "drawingSaveData" to
        // RefreshDrawingData as its callback.
        if (!paused)
        {
            FileService.instance.Read("drawingSaveData", SaveGameManager.instance.RefreshDrawingData);
        }
    }

    /// <summary>
    /// Sets Localization.language to the device language's resource name when that name is in
    /// knownLanguages, otherwise to English; static so it can be called outside Awake.
    /// </summary>
    public static void SetLanguage()
    {
        try
        {
            //디바이스 로케일을 가져온다.
            var deviceLanguage = Application.systemLanguage;

            if (deviceLanguage == SystemLanguage.ChineseSimplified || deviceLanguage == SystemLanguage.Chinese ||
                deviceLanguage == SystemLanguage.ChineseTraditional)
            {
                deviceLanguage = SystemLanguage.English;
            }

            //디바이스 로케이션을 언어 리소스로 파악
            var deviceLanguageResource = deviceLanguage.ToString();
            //디바이스 언어 리소스가 중국어 라면
            if (deviceLanguage == SystemLanguage.ChineseSimplified)
            {
                //간체 중국어 리소스 셋팅
                deviceLanguageResource = "Chinese";
            }
            else if (deviceLanguage == SystemLanguage.ChineseTraditional || (deviceLanguage == SystemLanguage.Chinese && CultureInfo.CurrentCulture.Name == "zh-Hant"))
            {
                //번체 중국어 리소스 셋팅
                deviceLanguageResource = "Traditional Chinese";
            }

            //null 체크
            if (Localization.knownLanguages != null)
            {
                //언어 리소스가 적재 되어 있다면
                if (Localization.knownLanguages.Contains(deviceLanguageResource))
                {
                    //로컬라이징에 아까 구한 디바이스 언어 리소스를 설정한다.
                    Localization.language = deviceLanguageResource;
                }
                else
                {
                    //로컬라이징에 영어를 셋팅한다.
                    Localization.language = "English";
                }
            }
            else
            {
                // With no known languages, Localization.language is left as it was.
                Debug.LogWarning("Language file not loaded!");
            }
        }
        catch (Exception ex)
        {
            // Errors are logged rather than thrown, so Awake carries on initializing the remaining
            // services.
            Debug.LogException(ex);
        }
    }
}
