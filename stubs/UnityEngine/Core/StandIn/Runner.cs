// Stand-in-only (no Unity counterpart): the frame loop that plays the Unity player's part. The host program and the
// tests move time only through it; each frame advances time by `step`, so runs repeat exactly.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Runner
    {
        public const float DefaultStep = 1f / 60f;

        public static float step = DefaultStep;
        public static bool quitRequested;
        public static event Action Resetting;

        internal static bool inFrame;
        internal static bool inEndOfFrame;

        // One frame: pending scene load, Start for new behaviours, the fixed steps for the elapsed scaled time
        // (FixedUpdate, physics, WaitForFixedUpdate), Update, coroutines, Invokes, LateUpdate, WaitForEndOfFrame,
        // end of input frame, deferred Destroys.
        public static void Frame()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("Runner.Frame was called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Time.BeginFrame(step);
                SceneManager.ProcessLoads();
                Lifecycle.RunStartPass();
                while (Time.fixedTimeD + Time.fixedDelta <= Time.timeD + 1e-7)
                {
                    Time.fixedTimeD += Time.fixedDelta;
                    Time.fixedSteps++;
                    Time.inFixedStep = true;
                    try
                    {
                        Lifecycle.Run(Message.FixedUpdate);
                        Physics.StandInFixedStep();
                        CoroutineScheduler.RunFixedPhase();
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }
                Lifecycle.RunStartPass();
                Lifecycle.Run(Message.Update);
                CoroutineScheduler.RunFramePhase();
                InvokeScheduler.Run();
                Lifecycle.Run(Message.LateUpdate);
                inEndOfFrame = true;
                CoroutineScheduler.RunEndOfFramePhase();
                inEndOfFrame = false;
                Input.StandInEndFrame();
                Destroyer.ProcessEndOfFrame();
                ObjectRegistry.Compact();
                CoroutineScheduler.Compact();
            }
            finally
            {
                inFrame = false;
                inEndOfFrame = false;
            }
        }

        // Frames until that much unscaled time has passed (fewer if the game quits).
        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeD + seconds;
            while (Time.unscaledTimeD + 1e-6 < end && !quitRequested)
            {
                Frame();
            }
        }

        // Back to a fresh start: every object destroyed (DontDestroyOnLoad ones too), scenes, scene and prefab builders
        // forgotten, time at 0, Random.seed = 0, input, screen, physics and application state cleared, Resetting
        // raised. Unless keepSavedData (a restart of the program), Application.persistentDataPath is emptied and
        // PlayerPrefs with it.
        public static void Reset(bool keepSavedData = false)
        {
            inFrame = false;
            inEndOfFrame = false;
            ObjectRegistry.DestroyAll();
            Destroyer.Clear();
            CoroutineScheduler.Clear();
            InvokeScheduler.Clear();
            Lifecycle.Clear();
            SceneManager.StandInReset();
            Time.StandInReset();
            step = DefaultStep;
            quitRequested = false;
            Random.seed = 0;
            Input.StandInReset();
            Physics.StandInReset();
            Screen.StandInReset();
            Application.StandInReset();
            Resources.StandInReset();
            PlayerPrefs.StandInReset();
            if (!keepSavedData)
            {
                EmptyFolder(Application.persistentDataPath);
            }
            Action handler = Resetting;
            if (handler != null)
            {
                handler();
            }
        }

        // What a scene holds: `build` is called when the scene named `name` loads; the objects it creates go into it.
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.RegisterBuilder(name, build);
        }

        // What a prefab under Resources holds: `build` gets the prefab's root (an asset: its components get no messages)
        // on the first Resources.Load of `path`, and adds its components and children (parent a child to the root
        // before adding its components). Instantiate makes live copies.
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            Resources.RegisterPrefab(path, build);
        }

        static void EmptyFolder(string path)
        {
            DirectoryInfo folder = new DirectoryInfo(path);
            if (!folder.Exists)
            {
                return;
            }
            foreach (FileInfo file in folder.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo sub in folder.GetDirectories())
            {
                sub.Delete(true);
            }
        }
    }
}
