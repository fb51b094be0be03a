/*
 * Plays background music through one fixed AudioSource and effects through pooled SoundObject
 * players, keeping a single instance that is built from a prefab the first time instance is read
 * and kept across scene loads. Initialization reads the music and effect on/off flags from prefs
 * and preloads every clip named by the bgm and effect enums. Clips are cached under "type/name"
 * paths; a path not yet cached is loaded from the Sound bundle on first use. Each clip gets at
 * most five players, reused in rotation, and a player goes back to the shared pool when its end
 * callback fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Cleared in OnDestroy, so the next read of instance builds a new manager.
	/// </summary>
	static SoundManager s_instance;
	protected Transform m_cachedTransform;

	public enum bgmSoundName
	{
		none = -1,
		bgm_main,
		bgm_ingame,
		bgm_speed,
		bgm_title,
		bgm_vs,
		intro,
		bgm_timeattack,
		outofindex,
	}

	public enum effectSoundName
	{
		none = -1,
		btn_main,
		bgm_title,
		swim_basic,
		wheel_out,
		buy,
		drone,
		outofindex,
	}

	public enum SoundType : int
	{
		bgm,
		character,
		effect,
		enemy,
		ingame,
		outofindex,
	}

	public enum AudioSourceType : int
	{
		bgm,
		effect,
		loopEffect,
		character,
		hit,
		voice,
	}

	public GameObject soundSourcePool = null;
	public AudioSource bgmSource = null;

	/// <summary>
	/// Idle players. Only the end callbacks set in PlaySound and PlayUISound add to it, and
	/// GetSoundObject takes from it.
	/// </summary>
	Queue<SoundObject> m_soundObjectPool = new Queue<SoundObject>();

	/// <summary>
	/// State for one clip: index is the slot that last started playing, and the list never grows
	/// past five players.
	/// </summary>
	public class ActiveSoundInfo
	{
		public int index = 0;
		public float lastPlayTime = 0;
		public List<SoundObject> activeSoundObjList = new List<SoundObject>();
	}

	/// <summary>
	/// Keyed by clip rather than by path, so the five-player limit and the 0.1 s throttle apply to
	/// each clip.
	/// </summary>
	Dictionary<AudioClip, ActiveSoundInfo> m_activeSoundInfo = new Dictionary<AudioClip, ActiveSoundInfo>();

	bool m_isInited = false;
	bool m_bgmOn = false;

	// 별도 음향 설정안받음.
	// 효과음과 동일.
	bool m_effectOn = false;

	float m_bgmVolume;
	float m_effectVolume;
	
	/// <summary>
	/// Clip cache keyed by path, for example "effect/btn_main".
	/// </summary>
	Dictionary<string, AudioClip> m_sounds = new Dictionary<string, AudioClip>();

	public static SoundManager instance
	{
		get
		{
			if (s_instance == null)
				CreateSoundManager();
			return s_instance;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (m_cachedTransform == null)
				m_cachedTransform = this.transform;
			return m_cachedTransform;
		}
	}

	static public void CreateSoundManager()
	{
		if (s_instance == null)	{
			GameObject asset = ResourcesManager.LoadAsset<GameObject>	(AssetManager.AssetBundleType.None, "Sound/SoundManager");
			GameObject gameObject = Object.Instantiate(asset) as GameObject;

			#region 리스너 체크 필요.
			// An AudioListener is added only when the scene has none, so existing listeners are
			// not duplicated.
			AudioListener[] listeners		= FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

			if (listeners == null || listeners.Length == 0) {
				gameObject.AddComponent<AudioListener>();
			}
			#endregion


			// Awake on the new object runs inside Instantiate, so _init has already finished
			// before s_instance is assigned.
			s_instance = gameObject.GetComponent<SoundManager>() as SoundManager;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		this._init();
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	public void init()
	{
		this._init();
	}

	void _init()
	{
		// The flag makes init repeatable without reloading clips.
		if (m_isInited == false)
		{
			m_bgmVolume = 1;
			m_effectVolume = 1;
			m_bgmOn = PlayerPrefsManager.IsOnMusic();
			m_effectOn = PlayerPrefsManager.IsOnSFX();
			LoadSound();


			m_isInited = true;
		}
	}

	/// <summary>
	/// Resets both volumes to 1 and re-reads the music flag, then stops or resumes bgmSource. The
	/// effect flag only affects later PlaySound calls; effects already playing keep going.
	/// </summary>
	public void ChangeVolum()
	{
		m_bgmVolume = 1;
		m_effectVolume = 1;
		m_bgmOn = PlayerPrefsManager.IsOnMusic();
		if (m_bgmOn == false)
		{
			StopBgm();
		}
		else
		{
			if (bgmSource.isPlaying == false)
			{
				PlayBgm();
			}
		}
		m_effectOn = PlayerPrefsManager.IsOnSFX();
	}

	public void setParent(Transform parent)
	{
		this.transform.parent		= parent;
		this.transform.localPosition = Vector3.zero;
	}

	public void setParent(Camera camera)
	{
		this.transform.parent		= camera.transform;
		this.transform.localPosition = Vector3.zero;
	}

	public void SoundClear()
	{
		m_sounds.Clear();
	}

	public void LoadSound()
	{
		// Clearing first keeps the Add calls below from throwing on existing keys. It also drops
		// clips that were loaded lazily. Each loop skips none (-1) and stops before outofindex, so
		// bgm tries the seven paths "bgm/bgm_main" through "bgm/bgm_timeattack". Assets that are
		// not found are skipped.
		m_sounds.Clear();
		string name = string.Empty;
		AudioClip ac;

		// bgm
		for (bgmSoundName _enum = bgmSoundName.bgm_main; _enum < bgmSoundName.outofindex; _enum++)
		{
			name = SoundType.bgm.ToString() + "/" + _enum.ToString();
			ac = ResourcesManager.LoadAsset<AudioClip>(AssetManager.AssetBundleType.None, name);
			if (ac != null)
				m_sounds.Add(name, ac);
		}

		// effect
		for (effectSoundName _enum = effectSoundName.btn_main; _enum < effectSoundName.outofindex; _enum++)
		{
			name = SoundType.effect.ToString() + "/" + _enum.ToString();
			AudioClip effectAC = ResourcesManager.LoadAsset<AudioClip>(AssetManager.AssetBundleType.None, name);
			if (effectAC != null)
				m_sounds.Add(name, effectAC);
		}
	}

	public void StopBgm()
	{
		bgmSource.Stop();
	}

	public void PlayBgm()
	{
		bgmSource.Play();
	}

	public void PlayBgm(SoundType soundType, string name, float volume = 1.0f)
	{
		// m_prevBgm is updated even when the clip is missing or music is off. A later call with
		// the same name then only resumes bgmSource with the clip it already holds.
		if (m_prevBgm != name)
		{
			AudioClip ac = _GetAudioClip(soundType, name);
			if (ac != null)
			{
				bgmSource.clip = ac;
				if (m_bgmOn)
				{
					bgmSource.volume = m_bgmVolume * volume;
					bgmSource.loop = true;
					bgmSource.pitch = 1.0f;
					if (PlayerPrefsManager.IsOnMusic())
						bgmSource.Play();
				}
			}
			m_prevBgm = name;
		}
		else
		{
			if (PlayerPrefsManager.IsOnMusic())
			{
				PlayBgm();
			}
		}
	}

	public string GetPreBgmName()
	{
		return m_prevBgm;
	}

	/// <summary>
	/// Reuses a pooled player if there is one; otherwise it instantiates the prefab under
	/// soundSourcePool.
	/// </summary>
	SoundObject GetSoundObject()
	{
		if (m_soundObjectPool.Count > 0)
		{
			return m_soundObjectPool.Dequeue();
		}
		else
		{
			GameObject asset = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.None, "Sound/SoundObject");
			GameObject gameObj = Object.Instantiate(asset) as GameObject;
			gameObj.transform.parent = soundSourcePool.transform;
			gameObj.transform.localPosition = Vector3.zero;
			return gameObj.GetComponent<SoundObject>();
		}
	}

	public void StopSound(SoundType soundType, string name)
	{
		AudioClip ac = _GetAudioClip(soundType, name);	

		if (ac != null && m_activeSoundInfo.ContainsKey(ac))
		{
			ActiveSoundInfo info = m_activeSoundInfo[ac];
			// Stops only the player at info.index, which is the one most recently started for this
			// clip. The bounds check covers a list that has shrunk after end callbacks removed
			// players.
			if (info.activeSoundObjList.Count > 0 && info.index < info.activeSoundObjList.Count)
			{
				info.activeSoundObjList[info.index].StopSound();
			}
		}
	}

	/// <summary>
	/// Same as PlaySound except that it skips the 0.1 s throttle, so every rapid UI tap is heard.
	/// </summary>
	public void PlayUISound(SoundType soundType, string name, bool isLoop = false)
	{
		if (m_effectOn == false)
		{
			return;
		}

		AudioClip ac = _GetAudioClip(soundType, name);

		if (ac != null)
		{
			ActiveSoundInfo activeSoundInfo = null;

			if (m_activeSoundInfo.ContainsKey(ac))
			{
				activeSoundInfo = m_activeSoundInfo[ac];
			}
			else
			{
				activeSoundInfo = new ActiveSoundInfo();
				m_activeSoundInfo.Add(ac, activeSoundInfo);
			}

			// 일정 갯수 이상일때는 index 를 증가.
			if (activeSoundInfo.activeSoundObjList.Count >= 5)
			{
				// With five players already active, the next slot is restarted in rotation; index
				// 4 becomes (4+1)%5 = 0.
				activeSoundInfo.index = (activeSoundInfo.index + 1) % 5;
			}
			else
			{
				// Below the limit, a new player is taken and index points at it; the third call
				// gives Count 3 and index 2.
				activeSoundInfo.activeSoundObjList.Add(GetSoundObject());
				activeSoundInfo.index = activeSoundInfo.activeSoundObjList.Count - 1;
			}

			activeSoundInfo.lastPlayTime = RealTime.time;

			SoundObject soundObj = activeSoundInfo.activeSoundObjList[activeSoundInfo.index];
			// The callback runs when the clip ends or StopSound is called. It removes this player
			// from the clip's list and returns it to the pool.
			soundObj.PlaySound(ac, () =>
			{
				activeSoundInfo.activeSoundObjList.Remove(soundObj);
				m_soundObjectPool.Enqueue(soundObj);
			}, m_effectVolume, isLoop);
		}
	}



	public void PlaySound(SoundType soundType, string name, bool isLoop = false)
	{
		if (m_effectOn == false)
		{
			return;
		}

		AudioClip ac = _GetAudioClip(soundType, name);

		if (ac != null)
		{
			ActiveSoundInfo activeSoundInfo = null;

			if (m_activeSoundInfo.ContainsKey(ac))
			{
				activeSoundInfo = m_activeSoundInfo[ac];
				// A repeat of the same clip within 0.1 s of the last one is dropped. If the last
				// play was at 10.00, a request at 10.05 is ignored and one at 10.12 plays.
				if (activeSoundInfo.lastPlayTime + 0.1f > RealTime.time)
				{
					return;
				}
			}
			else
			{
				activeSoundInfo = new ActiveSoundInfo();
				m_activeSoundInfo.Add(ac, activeSoundInfo);
			}

			// 일정 갯수 이상일때는 index 를 증가.
			if (activeSoundInfo.activeSoundObjList.Count >= 5)
			{
				activeSoundInfo.index = (activeSoundInfo.index + 1) % 5;
			}
			else
			{
				activeSoundInfo.activeSoundObjList.Add(GetSoundObject());
				activeSoundInfo.index = activeSoundInfo.activeSoundObjList.Count - 1;
			}

			activeSoundInfo.lastPlayTime = RealTime.time;

			SoundObject soundObj = activeSoundInfo.activeSoundObjList[activeSoundInfo.index];
			soundObj.PlaySound(ac, () =>
			{
				activeSoundInfo.activeSoundObjList.Remove(soundObj);
				m_soundObjectPool.Enqueue(soundObj);
			}, m_effectVolume, isLoop);
		}
	}

	AudioClip _GetAudioClip(SoundType soundType, string name)
	{
		// Preloaded clips come from bundle type None, while misses load from Sound. Only non-null
		// clips are cached, so a missing asset is looked up again on every call.
		string path = soundType.ToString() + "/" + name;
		AudioClip aduioClip = null;

		if (m_sounds.ContainsKey(path))
		{
			aduioClip = m_sounds[path];
		}
		else
		{
			aduioClip = ResourcesManager.LoadAsset<AudioClip>(AssetManager.AssetBundleType.Sound, path);
			if (aduioClip != null)
				m_sounds.Add(path, aduioClip);
		}

		return aduioClip;
	}

	/// <summary>
	/// Unlike ChangeVolum, this leaves bgmSource as it is.
	/// </summary>
	public void RefreshStatus()
	{
		m_bgmOn = PlayerPrefsManager.IsOnMusic();
		m_effectOn = PlayerPrefsManager.IsOnSFX();
	}

	/// <summary>
	/// Starts empty, so the first PlayBgm call always loads a clip.
	/// </summary>
	string m_prevBgm = string.Empty;
}
