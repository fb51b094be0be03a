/*
 * Hides the logo object under the camera and immediately loads Intro if the intro-complete pref is
 * 0 or missing, and Title otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SplashUI : MonoBehaviour
{
	public UIRoot uiRoot;
	public Camera uiCamera;
	public float ManualHeight = 640;
	public float ManualWidth = 1136;

	public TweenAlpha m_logo1;
	public TweenAlpha m_logo2;
	public TweenAlpha m_logo2BG;

	public GameObject m_lornerenLogoObject;

	public void Start()
	{
		UnityProxy.SetGameObjectActive(this.gameObject, "Camera/Lorneren/", false);

		{
			GoToLobby();
		}
	}

	public void GoToLobby()
	{
		if (PlayerPrefs.GetInt(Config.SAVE_INTRO_COMPLETE_KEY, 0) == 0)
			UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
		else
			UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
	}
}
