/*
 * Wraps one AudioSource as a pooled player. PlaySound sets the clip, volume and loop, and for
 * one-shots starts a coroutine that waits out the remaining clip time. That coroutine then calls
 * StopSound, which stops the source and fires the end callback once.
 */
using System.Collections;
using UnityEngine;

public class SoundObject : MonoBehaviour
{
	public AudioSource audioSource = null;
	System.Action m_endAction = null;

	public bool PlaySound(AudioClip audioClip, System.Action endAction, float volum = 1, bool isLoop = false)
	{
		if (audioSource == null)
			return false;

		m_endAction = endAction;
		audioSource.clip = audioClip;
		audioSource.volume = volum;
		audioSource.loop = isLoop;
		audioSource.Play();
		
		if (isLoop == false)
		{
			// Stopping the coroutine first makes a replay restart the wait instead of running two
			// waits at once.
			StopCoroutine("AutoStopSound");
			StartCoroutine("AutoStopSound");
		}

		return true;
	}

	public bool PlaySound(string soundPath, System.Action endAction, float volum = 1, bool isLoop = false)
	{
		AudioClip ac = ResourcesManager.LoadAsset<AudioClip>(AssetManager.AssetBundleType.None, soundPath);

		return PlaySound(ac, endAction, volum, isLoop);
	}

	IEnumerator AutoStopSound()
	{
		while (audioSource.isPlaying)
		{
			yield return new WaitForSeconds(audioSource.clip.length - audioSource.time);
		}

		StopSound();
	}

	public void StopSound()
	{
		audioSource.Stop();
		if (m_endAction != null)
		{
			m_endAction();
			m_endAction = null;
		}
	}
}
