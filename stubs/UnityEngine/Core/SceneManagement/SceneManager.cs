// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scene loads happen at the start of the next
// frame (or when an async load completes). A scene's objects are made by the builder registered with
// UnityEngine.StandIn.Runner.RegisterScene; unknown names load as empty scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        sealed class LoadRequest
        {
            internal string name;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
            internal int framesLeft;
        }

        const int AsyncLoadFrames = 3;

        static int nextHandle;
        static readonly Dictionary<int, SceneData> scenes = new Dictionary<int, SceneData>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<LoadRequest> pending = new List<LoadRequest>();
        static SceneData active;
        static SceneData kept;
        static SceneData building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            StandInReset();
        }

        public static Scene GetActiveScene()
        {
            return new Scene(active.handle);
        }

        public static Scene GetSceneByName(string name)
        {
            for (int i = loaded.Count - 1; i >= 0; i--)
            {
                if (loaded[i].name == name)
                {
                    return new Scene(loaded[i].handle);
                }
            }
            return new Scene(0);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || !scene.isLoaded)
            {
                throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            }
            active = Lookup(scene.Handle);
            return true;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Request(sceneName, mode, null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildOrder.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + sceneBuildIndex);
                return;
            }
            Request(buildOrder[sceneBuildIndex], mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            Request(sceneName, mode, operation);
            return operation;
        }

        static void Request(string sceneName, LoadSceneMode mode, AsyncOperation operation)
        {
            LoadRequest request = new LoadRequest();
            request.name = sceneName ?? "";
            request.mode = mode;
            request.operation = operation;
            request.framesLeft = AsyncLoadFrames;
            pending.Add(request);
        }

        // --- stand-in machinery ---

        internal static SceneData Lookup(int handle)
        {
            SceneData data;
            return scenes.TryGetValue(handle, out data) ? data : null;
        }

        // The scene new root objects go to: the one being built, else the active one.
        internal static SceneData SceneForNewObjects
        {
            get { return building ?? active; }
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (go == null && component != null)
            {
                go = component.go;
            }
            if (Object.IsNull(go) || go.isAsset)
            {
                return;
            }
            go.Root.sceneData = kept;
        }

        internal static void RegisterBuilder(string name, Action build)
        {
            builders[name] = build;
            IndexOf(name);
        }

        static int IndexOf(string name)
        {
            int index = buildOrder.IndexOf(name);
            if (index < 0)
            {
                buildOrder.Add(name);
                index = buildOrder.Count - 1;
            }
            return index;
        }

        // Called at the start of each frame: carries out the requested loads in order; an async load advances one
        // step a frame and blocks the loads requested after it until it completes.
        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                LoadRequest request = pending[0];
                AsyncOperation operation = request.operation;
                if (operation != null)
                {
                    if (request.framesLeft > 0)
                    {
                        request.framesLeft--;
                        operation.progressValue = request.framesLeft == 0 ? 0.9f : 0.9f * (AsyncLoadFrames - request.framesLeft) / AsyncLoadFrames;
                        if (request.framesLeft > 0)
                        {
                            return;
                        }
                    }
                    if (!operation.allowSceneActivation)
                    {
                        return;
                    }
                }
                pending.RemoveAt(0);
                PerformLoad(request.name, request.mode);
                if (operation != null)
                {
                    operation.progressValue = 1f;
                    operation.done = true;
                    return;
                }
            }
        }

        static void PerformLoad(string name, LoadSceneMode mode)
        {
            int index = IndexOf(name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in ObjectRegistry.LiveObjects())
                {
                    if (!g.isDestroyed && g.tr.parentTr == null && g.sceneData != kept)
                    {
                        Destroyer.DestroyNow(g);
                    }
                }
                foreach (SceneData s in loaded)
                {
                    s.isLoaded = false;
                }
                loaded.Clear();
            }
            SceneData scene = NewScene(name, index);
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single)
            {
                active = scene;
            }

            SceneData previous = building;
            building = scene;
            try
            {
                Action build;
                if (builders.TryGetValue(name, out build) && build != null)
                {
                    build();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = previous;
            }

            if (mode == LoadSceneMode.Single)
            {
                Lifecycle.SendToAll(Message.OnLevelWasLoaded, index);
            }
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null)
            {
                handler(new Scene(scene.handle), mode);
            }
        }

        static SceneData NewScene(string name, int buildIndex)
        {
            SceneData scene = new SceneData();
            scene.handle = ++nextHandle;
            scene.name = name;
            scene.buildIndex = buildIndex;
            scene.isLoaded = true;
            scenes[scene.handle] = scene;
            return scene;
        }

        // Forgets every scene, builder and pending load; an empty, unnamed scene is active again.
        internal static void StandInReset()
        {
            scenes.Clear();
            loaded.Clear();
            builders.Clear();
            buildOrder.Clear();
            pending.Clear();
            building = null;
            kept = NewScene("DontDestroyOnLoad", -1);
            active = NewScene("", -1);
            loaded.Add(active);
        }
    }
}
