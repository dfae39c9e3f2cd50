// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: loads a scene the host registered (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame (see Engine.LoadScene for the steps).</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
