// Stands in for VoxelBusters.DesignPatterns.SingletonPattern<T>: a MonoBehaviour with a lazily found or made Instance.
using UnityEngine;

namespace VoxelBusters.DesignPatterns
{
	public class SingletonPattern<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_instance;

		// the live one in the scene, else a new GameObject carrying T that survives scene loads
		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType(typeof(T)) as T;
					if (s_instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						s_instance = go.AddComponent<T>();
						DontDestroyOnLoad(go);
					}
				}
				return s_instance;
			}
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}
	}
}
