/*
 * On an NGUI click, loads the scene named by levelName; an empty name does nothing.
 */
using UnityEngine;



[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;


	void OnClick()
	{
		if (!string.IsNullOrEmpty(levelName))
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
		}
	}
}
