/*
 * Child tweens get faster with progress: a value of 0 gives 2 seconds, and 1 gives 0.5.
 */
using UnityEngine;
using Lorneren;

public class Tutorial5 : MonoBehaviour 
{
	public void SetDurationToCurrentProgress()
	{
		var animations = GetComponentsInChildren<UITweener>();
		foreach(var anim in animations)
			anim.duration = Mathf.Lerp(2.0f, 0.5f, UIProgressBar.current.value);
	}
}
