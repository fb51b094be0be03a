/*
 * Draws full-screen colour fades from a self-creating GameObject and plays them one after another
 * from a queue. Fade adds a request, or with force first drops every pending one. When idle, OnGUI
 * takes the next request and tints a 1x1 texture with its colour. It then ramps alpha over the
 * duration, waits out the delay and calls the callback before moving on. Once idle with nothing
 * queued, the object destroys itself, and the next Fade creates a fresh one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Fade 처리시 ( 페이드 대기중 호출 될경우 무시되는 현상 해결 ) 큐 기능 추가
/// </summary>
public class CameraFade : MonoBehaviour
{
    /// <summary>
    /// One fade request; timer counts the seconds since it started playing.
    /// </summary>
    public class Queue
    {
        public FadeType fadeType;
        public Color color;
        public float duration;
        public float delay;
        public Action callback;

        public bool force;
        public float timer;

        public Queue(FadeType fadeType, Color color, float duration, float delay, System.Action callback, bool force = false)
        {
            this.fadeType = fadeType;
            this.color = color;
            this.duration = duration;
            this.delay = delay;
            this.callback = callback;
            this.force = force;
            timer = 0.0f;
        }
    }

    public enum FadeType
    {
        In,
        Out
    }

    private static CameraFade m_instance;
    public Queue<Queue> m_queue = new Queue<Queue>();
    /// <summary>
    /// Screen size is read once when the component is created, so the overlay covers the resolution
    /// at that moment.
    /// </summary>
    private Rect m_rect = new Rect(0f, 0f, Screen.width, Screen.height);
    private static Texture2D fadeOutTexture;
    private static GUIStyle backgroundStyle = new GUIStyle();
    public Queue currentQueue;

    private static CameraFade instance
    {
        get
        {
            if (m_instance == null)
            {
                // Unity's null check is also true after the old object was destroyed, so a new
                // CameraFade is created on the next call.
                m_instance = new GameObject("CameraFade").AddComponent<CameraFade>();
            }

            if (fadeOutTexture == null)
            {
                fadeOutTexture = new Texture2D(1, 1);
                backgroundStyle.normal.background = fadeOutTexture;
            }

            return m_instance;
        }
    }

    public static void Fade(FadeType fadeType, Color color, float duration, float delay, Action callback, bool force = false)
    {
        CameraFade fade = instance;

        // types : multi, override(force)
        if(force)
        {
            // Force empties only the waiting requests; a fade already in currentQueue still runs
            // to its end.
            fade.m_queue.Clear();
        }

        // fade queue
        Queue queue = new Queue(fadeType, color, duration, delay, callback, force);
        fade.m_queue.Enqueue(queue);
    }

    public static void StartAlphaFade(Color color, bool fadeIn, float duration, float delay, System.Action callback)
    {
        FadeType type = (fadeIn) ? CameraFade.FadeType.In : CameraFade.FadeType.Out;
        Fade(type, color, duration, delay, callback);
    }

    public static void StartAlphaFade(Color color, bool fadeIn, float duration)
    {
        FadeType type = (fadeIn) ? CameraFade.FadeType.In : CameraFade.FadeType.Out;
        Fade(type, color, duration, 0.0f, null);
    }

    void OnGUI()
    {
        if (currentQueue != null)
        {
            // Apply the current alpha to the current color, then set it
            // 당면한 알파에 color, then 셋 it 의 적용
            if (Event.current.type == EventType.Repaint)
                currentQueue.timer += Time.deltaTime;

            bool bCycle = false;
            // OnGUI runs once per GUI event, so the timer above and the delay below advance only
            // on the repaint event. The ratio reaches 1 when timer equals duration.
            float currentAlpha = currentQueue.timer / currentQueue.duration;
            if(currentAlpha >= 1.0f)
            {
                bCycle = true;
            }

            if (bCycle)
            {
                if (Event.current.type == EventType.Repaint)
                    currentQueue.delay -= Time.deltaTime;
                if (currentQueue.delay > 0.0f)
                {
                    bCycle = false;
                }
                else
                {
                    bCycle = true;
                    // Clamp01(0.0f) is 0, so the delay is simply left at zero.
                    currentQueue.delay = Mathf.Clamp01(0.0f);
                }
            }

            currentAlpha = (currentAlpha > 1.0f) ? 1.0f : currentAlpha;
            // Alpha follows the square of progress. At half the duration, In gives 0.25 and Out
            // gives 0.75, so In brings the colour up and Out clears it.
            currentAlpha = (currentQueue.fadeType == FadeType.Out) ? 1 - (currentAlpha * currentAlpha) : currentAlpha * currentAlpha;

            Color alphaColor = currentQueue.color;
            alphaColor.a = currentAlpha;
            GUI.color = alphaColor;
            // Make sure the texture renders on top of everything else
            GUI.depth = -1000;

            GUI.Label(m_rect, fadeOutTexture, backgroundStyle);

            if (bCycle)
            {
                if (currentQueue != null && currentQueue.callback != null)
                {
                    currentQueue.callback();
                }

                // The callback runs after the final full-strength draw, and the next request
                // starts on a later OnGUI call.
                currentQueue = null;
            }
        }
        else
        {
            if(m_queue.Count > 0)
            {
                // The texture pixel takes the request colour, and GUI.color later applies the same
                // colour with the computed alpha.
                currentQueue = m_queue.Dequeue();

                // fade texture color 대입
                fadeOutTexture.SetPixel(0, 0, currentQueue.color);
                fadeOutTexture.Apply();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
