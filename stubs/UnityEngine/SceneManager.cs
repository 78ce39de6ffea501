// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scenes are built by
// the host (Host.RegisterScene); loading one happens at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame every root object not kept by DontDestroyOnLoad is destroyed,
        /// then the host's builder for the name is run.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.LoadSceneAtEndOfFrame(sceneName);
    }
}
