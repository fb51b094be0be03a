/*
 * Animates a stat bar and its number label toward a target, with an optional second bar and label
 * for a preview value. Show records where each animation starts and how far it must travel. Update
 * advances both every frame so each reaches its target in ANIMATION_SEC, refreshing the bar, fill
 * sprite and formatted text, then realigning the layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class StatCell : MonoBehaviour
{
    public enum Mode { Int, Float, None };

    public UIProgressBar m_progressBar;
    public UILabel m_titleLabel;
    public UILabel m_valueLabel;
    public UILabel m_nextValueLabel;
    public AlignTools m_alignTools;

    public Mode mode = Mode.None;
    public string formatInt = "{0:0}";
    public string formatFloat = "{0:0.#}";

    public UISprite m_nextBarSprite;

    public float MaxValue = 100.0f;
    public float MinValue = 0.0f;

    public GameObject m_midObject;

    public float ViewRate = 1.0f;

    static float ANIMATION_SEC = 0.3f;
    #region Setter
    private bool m_isAnimation = false;
    private float m_value;
    private float m_elValue = 0.0f;
    private float m_increment;

    public void SetTitle(string s)
    {
        if (m_titleLabel)
        {
            m_titleLabel.text = s;
        }
    }

    private float value;

    private bool m_isNextAnimation = false;
    private float m_nextValue;
    private float m_nextElValue = 0.0f;
    private float m_nextIncrement;

    private float nextValue;

    /// <summary>
    /// With reset the animation runs from 0 to value; without it, it runs from the value shown
    /// before. A next of 0 hides the preview parts. A next of -1 shows MAX and leaves the preview
    /// unanimated, since -1 &lt; -1 is false.
    /// </summary>
    public void Show(float value, float next = 0.0f, bool reset = true)
    {
        m_isAnimation = true;

        if (reset)
        {
            m_increment = value;
            m_elValue = 0.0f;
            m_nextIncrement = next;
            m_nextElValue = 0.0f;
        }
        else
        {
            m_elValue = m_value;
            m_increment = value - m_value;
            m_nextElValue = m_nextValue;
            m_nextIncrement = next - m_nextValue;
        }

        m_value = value;

        m_nextValue = next;
        m_isNextAnimation = -1.0f < next;

        if (m_nextValueLabel && next == -1.0f)
        {
            m_nextValueLabel.text = "MAX";
        }

        if (m_midObject)
        {
            m_midObject.SetActive(next == 0.0f ? false : true);
        }

        if (m_nextValueLabel)
        {
            m_nextValueLabel.cachedGameObject.SetActive(next == 0.0f ? false : true);
        }

        if (m_nextBarSprite)
        {
            m_nextBarSprite.cachedGameObject.SetActive(next == 0.0f ? false : true);
        }
    }

    #endregion

    void Update()
    {
        if (m_isAnimation)
        {
            // Speed is increment / 0.3 per second, so the whole distance takes 0.3 s: for
            // increment 50 and a 0.016 s frame, about 2.67 is added.
            m_elValue += Time.deltaTime * m_increment * (1.0f / ANIMATION_SEC);

            if (m_progressBar)
            {
                m_progressBar.Set((m_elValue - MinValue) / MaxValue, true);
            }

            // When the new value is lower than the old one, the increment is negative and this
            // already holds on the first frame, so the label jumps to the target.
            if (m_value <= m_elValue)
            {
                m_isAnimation = false;
                value = m_value;
            }
            else
                value = m_elValue;
            // ViewRate scales only the text, not the bar. Mode.Int floors the value, while Float
            // and None both use formatFloat.
            value *= ViewRate;

            if (m_valueLabel)
            {
                m_valueLabel.text = mode == Mode.Int ? String.Format(formatInt, Mathf.FloorToInt(value)) : String.Format(formatFloat, value);
            }
        }

        if (m_isNextAnimation)
        {
            m_nextElValue += Time.deltaTime * m_nextIncrement * (1.0f / ANIMATION_SEC);

            if (m_nextBarSprite)
            {
                // Min caps the preview fill at its target so the last frame cannot overshoot.
                m_nextBarSprite.fillAmount = (Mathf.Min(m_nextElValue, m_nextValue) - MinValue) / MaxValue;
            }

            if (m_nextValue <= m_nextElValue)
            {
                m_isNextAnimation = false;
                nextValue = m_nextValue;
            }
            else
                nextValue = m_nextElValue;
            nextValue *= ViewRate;

            if (m_nextValueLabel)
            {
                m_nextValueLabel.text = mode == Mode.Int ? String.Format(formatInt, Mathf.FloorToInt(nextValue)) : String.Format(formatFloat, nextValue);
            }
        }

        if (m_alignTools)
        {
            m_alignTools.SetAllign();
        }
    }
}
