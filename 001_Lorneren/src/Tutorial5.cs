using UnityEngine;
using Lorneren.Utility;
using Lorneren;
using DragonDatas2;

public class Tutorial5 : MonoBehaviour 
{
	public void SetDurationToCurrentProgress()
	{
		var animations = GetComponentsInChildren<UITweener>();
		foreach(var anim in animations)
			anim.duration = Mathf.Lerp(2.0f, 0.5f, UIProgressBar.current.value);
	}
}
