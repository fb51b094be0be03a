/*
 * Base of the UI objects that exist once per scene. Instance is looked up lazily: the live object
 * of type T is found in the scene, or made from its prefab when there is none; while
 * the application is quitting it gives null, so nothing new is made during shutdown.
 */
using UnityEngine;

public class UI_Singleton<T> : RHMonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;
	private static bool s_applicationIsQuitting = false;

	public static T Instance
	{
		get
		{
			if (s_applicationIsQuitting) return null;

			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(T)) as T;

				if (s_instance == null)
				{
					// not in the scene: made from its prefab, as SceneTransitionManager is
					GameObject prefab = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.Prefab, typeof(T).Name);
					s_instance = prefab ? (Instantiate(prefab) as GameObject).GetComponent<T>() : new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}

			return s_instance;
		}
	}

	/// <summary>
	/// Redraws the UI from the current game state; each UI fills in its own override.
	/// </summary>
	public virtual void Refresh()
	{
	}

	protected virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	protected virtual void OnApplicationQuit()
	{
		s_applicationIsQuitting = true;
	}
}
