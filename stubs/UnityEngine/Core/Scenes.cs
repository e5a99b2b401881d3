// Stand-in for Unity's SceneManagement: scenes are not written here, a load only records the scene's name.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string s_Active = "";

        public static Scene GetActiveScene() => new Scene { name = s_Active };

        /// <summary>
        /// The mode is ignored and the name is set at once. In Unity the load finishes a frame
        /// later, and an Additive load leaves the active scene unchanged.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => s_Active = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            StandInPlayer.Later(() =>
            {
                s_Active = sceneName;
                op.Finish();
            });
            return op;
        }
    }
}
