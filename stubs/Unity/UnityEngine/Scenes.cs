// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement) and an empty UnityEngine.Rendering.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.pendingScene = sceneName;
            return Host.pendingOp = new AsyncOperation();
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Only Off and On here; Unity also has TwoSided and ShadowsOnly.
    /// </summary>
    public enum ShadowCastingMode { Off, On }
}
