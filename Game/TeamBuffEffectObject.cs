/*
 * Starts its tweens from the beginning when shown from the Cache state. On Hide it deactivates,
 * returns to Cache and notifies the OnHide listener.
 */
using UnityEngine;
using Spine.Unity;

public class TeamBuffEffectObject : RHMonoBehaviour
{
    public int ID;
    public UITweener[] m_tweens;
    public CommonStatus status = CommonStatus.Cache;
    public System.Action<TeamBuffEffectObject> OnHide;


    /// <summary>
    /// Calls while already playing are ignored, so tweens are not restarted midway.
    /// </summary>
    public void Show()
    {
        if (status == CommonStatus.Cache)
        {
            status = CommonStatus.Play;

            for (int i = 0; m_tweens.Length > i; ++i)
            {
                m_tweens[i].ResetToBeginning();
                m_tweens[i].PlayForward();
            }

            this.cacheGameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        this.cacheGameObject.SetActive(false);
        status = CommonStatus.Cache;

        if(OnHide != null)
        {
            OnHide(this);
        }
    }
}
