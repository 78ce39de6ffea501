using System;
using UnityEngine.SceneManagement;

namespace NORVOTEC
{
    public class ProcessingSceneLoad
    {
        public Action sceneClosing;

        /// <summary>
        /// Lets the closing scene stop its work, forgets its objects, then loads the next one.
        /// </summary>
        public static void To(string scene)
        {
            Toolbox.Get<ProcessingSceneLoad>().sceneClosing?.Invoke();
            ProcessingScene.Default.Dispose();
            SceneManager.LoadScene(scene);
        }
    }
}
