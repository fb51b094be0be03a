/*
 * Two-state switch that shows one of two sprites; onClick only flips and reports isOn, so
 * setStatus must be called to redraw the sprites.
 */
using UnityEngine;

public class ToggleSwitch : MonoBehaviour {
    [HideInInspector] public  bool isOn = false;       public  UISprite m_onSprite;
    public  UISprite m_offSprite;    
    public System.Action<bool> onClickCallback;
    
    public void setStatus(bool b) {
        isOn = b;
        if (m_onSprite) {
            m_onSprite.gameObject.SetActive(b);
        }
        if (m_offSprite) {
            m_offSprite.gameObject.SetActive(!b);
        }
    }

    public void onClick()
    {
        isOn = !isOn;

        if (onClickCallback != null)
        {
            onClickCallback(isOn);
        }
    }
}
