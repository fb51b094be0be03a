/*
 * Plays a full-screen scene transition through a singleton that is found in the scene or
 * instantiated from a prefab, and kept alive across scene loads. Show blocks UI touches and fades
 * a TweenAlpha forward. When isSpine is true and a skeleton is set, Show also plays the skeleton's
 * "animation" once with a sound. Hide restores touches and fades back. The tween finish handler,
 * registered once in Start, runs and then clears m_callback for either direction.
 * TransitionGameScene saves user and buff state, then loads the Game scene behind the cover and
 * hides it.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionManager : MonoBehaviour
{
    public SkeletonAnimation m_Spine;

    private static SceneTransitionManager _instance;
    private static bool applicationIsQuitting = false;
    public static SceneTransitionManager Instance
    {
        get
        {
            if (applicationIsQuitting) return null;

            if (_instance == null)
            {
                // An existing instance in the scene is preferred; the prefab is loaded only when
                // none is found. The new object's Awake marks it DontDestroyOnLoad.
                _instance = FindObjectOfType(typeof(SceneTransitionManager)) as SceneTransitionManager;

                if (_instance == null)
                {
                    _instance = (GameObject.Instantiate(ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.Prefab, "MR/SceneTransitionManager")) as GameObject).GetComponent<SceneTransitionManager>();
                    _instance.transform.localPosition = Vector3.zero;
                    _instance.transform.localScale = Vector3.one;

                    _instance.gameObject.name = _instance.GetType().Name;
                }
            }

            return _instance;
        }
    }

    public TweenAlpha m_tweenAlpha;


    public System.Action m_callback;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start ()
    {
		if(m_tweenAlpha)
        {
            // One handler serves both PlayForward and PlayReverse. It reads whichever callback
            // Show or Hide stored last, and clears it so the callback fires once.
            m_tweenAlpha.AddOnFinished(() =>
            {
                if(m_callback != null)
                {
                    m_callback();
                }
                m_callback = null;
            });
        }
	}
	
    public void Show(Action finishedCallback, bool isSpine = false)
    {
        UICamera.ValidTouch = false;
        m_callback = finishedCallback;

        if (isSpine && m_Spine)
        {
            // In the Spine path the tween must not fire the callback. finishedCallback is invoked
            // instead from the skeleton's Complete event below.
            m_callback = null;
            m_Spine.gameObject.SetActive(true);
            m_Spine.Initialize(true);
            m_Spine.state.SetAnimation(0, "animation", false);
            m_Spine.state.Complete += (TrackEntry entry) =>
            {
                if (finishedCallback != null)
                {
					finishedCallback();
                }
            };

            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "line_start", false);
        }

        if(m_tweenAlpha)
        {
            m_tweenAlpha.PlayForward();
        }
    }

    public void Hide(Action finishedCallback = null)
    {
        // Touches come back as soon as the fade-out starts, not when it ends.
        UICamera.ValidTouch = true;
        m_callback = finishedCallback;

        if (m_tweenAlpha)
        {
            m_tweenAlpha.PlayReverse();
        }
    }

	public static void TransitionGameScene()
	{
		// State is saved before the transition starts, so it is stored even while the cover
		// animation plays.
		DH_Singleton<MRUser>.Instance.SaveQuitTime();
		DH_Singleton<BuffManager>.Instance.AdFinishBuffTime();

		Instance.Show(() => {

			// The manager survives the load through DontDestroyOnLoad, so Hide then fades the
			// cover out over the new scene.
			SceneManager.LoadScene("Game");

			Instance.Hide (null);
		}, true);
	}
}
