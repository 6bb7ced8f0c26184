// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a scene is built by the code
// the host registered under its name (Engine.RegisterScene), as Unity reads a scene file.
// An asynchronous load or unload is done at the next frame.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.loadScene(sceneName, mode == LoadSceneMode.Single, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.queueSceneOp(() => Engine.loadScene(sceneName, mode == LoadSceneMode.Single, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.queueSceneOp(() => { Engine.unloadScene(sceneName); op.isDone = true; });
            return op;
        }
    }
}
