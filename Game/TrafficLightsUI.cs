/*
 * Runs the start-light sequence. Play resets the lights and slides the panel from the left point
 * to the centre. The first FinishedTweenPosition after Play starts a coroutine that turns on three
 * lights one interval apart, calls the finish callback, and then slides the panel from the centre
 * to the right. m_isStartAction separates that first call from the next one, which hides the
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficLightsUI : RHMonoBehaviour
{
	public GameObject[] m_lightObjects;
	public TweenTransform m_tweenTransform;
	public Transform m_leftTrans;
	public Transform m_centerTrans;
	public Transform m_rightTrans;
	
	Action m_finishedCallback;
	int m_index;
	float m_intervalTime = 1.0f;
	bool m_isStartAction = true;
	
	public void Play(Action FinishedCallback)
	{
		reset();
		m_finishedCallback = FinishedCallback;
		m_index = 0;
		m_isStartAction = true;
		
		if(m_tweenTransform)
		{
			m_tweenTransform.enabled = false;
			m_tweenTransform.from = m_leftTrans;
			m_tweenTransform.to = m_centerTrans;
			m_tweenTransform.ResetToBeginning();
			m_tweenTransform.PlayForward();
		}
		cacheGameObject.SetActive(true);
	}

	public void Hide()
	{
		cacheGameObject.SetActive(false);
	}
	
	public void FinishedTweenPosition()
	{
		if(m_isStartAction)
		{
			m_isStartAction = false;
			if(MRUser.Scene == Scene.TimeAttackGame)
			{
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "voice_yanus", false);
			}
			// Stops any earlier countdown so two countdowns never light the same objects together.
			StopAllCoroutines();
			StartCoroutine(showDelayLights());
		}
		else
		{
			Hide();
		}
	}
	
	IEnumerator showDelayLights()
	{
		// With a 1 second interval, the lights turn on at 1, 2 and 3 seconds; the first two play
		// "ready_1" and the third plays "ready_start". m_lightObjects needs at least three
		// entries.
		while(m_index < 3)
		{
			yield return new WaitForSeconds(m_intervalTime);
			m_lightObjects[m_index].SetActive(true);
			if(m_index < 2)
			{
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "ready_1", false);
			}
			else
			{
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "ready_start", false);
			}
			m_index++;
		}
		if(m_finishedCallback != null)
		{
			m_finishedCallback();
		}
		
		// A short pause after the callback, before the slide-out starts.
		yield return new WaitForSeconds(0.01f);
		if(m_tweenTransform)
		{
			m_tweenTransform.from = m_centerTrans;
			m_tweenTransform.to = m_rightTrans;
			m_tweenTransform.ResetToBeginning();
			m_tweenTransform.PlayForward();
		}
	}
	
	void reset()
	{
		for (int i = 0; i < m_lightObjects.Length; i++)
		{
			m_lightObjects[i].SetActive(false);
		}
	}
}
