// Stand-in for UnityEngine.SceneManagement and UnityEngine.Time: scene loads that the host builds, and frame time.
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        // Not Unity's: the host runs one frame of the given length (Unity's player loop does this itself).
        public static void Step(float seconds)
        {
            deltaTime = seconds;
            time += seconds;
            Engine.Step();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1 : 0; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string activeScene = "";
        static string pendingScene;
        static AsyncOperation pendingOperation;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        // The scene changes at the end of the frame: the old scene's objects are destroyed, then the host builds the new one.
        public static void LoadScene(string sceneName) { pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingScene = sceneName;
            return pendingOperation = new AsyncOperation();
        }

        internal static void FinishLoad()
        {
            if (pendingScene == null) return;
            string sceneName = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
            activeScene = sceneName;
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
            if (operation != null) operation.isDone = true;
        }
    }
}
