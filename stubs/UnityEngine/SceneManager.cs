// Stands in for UnityEngine.SceneManagement.SceneManager: loading a scene clears it and lets the Host build the next.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// prints "[Scene] Load <name>", destroys all but DontDestroyOnLoad objects, then StandIn.SceneLoader(name);
		// called during a frame, this happens at the frame's end, as Unity loads on the next frame
		public static void LoadScene(string sceneName) { StandIn.LoadScene(sceneName); }
	}
}
