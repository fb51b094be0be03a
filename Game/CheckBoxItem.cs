/*
 * One option of a check-box group. A click plays a sound and hands this item to its CheckBoxTools,
 * and Select and Unselect toggle the highlight object.
 */
using UnityEngine;

public class CheckBoxItem : MonoBehaviour
{
    #region Fields

    public GameObject m_selectGameObject;
    public CheckBoxTools m_checkBoxTools;
    public int Index = -1;
    public bool isCheck;
    public bool isStartCheck;

    #endregion
    #region Methods

    void Start()
    {
        // Items flagged isStartCheck go through the same click path at startup, button sound
        // included.
        if (isStartCheck)
        {
            onClickButton();
        }
    }

    public void Select()
    {
        // Acts only on a real change of state, so repeated calls never toggle the highlight twice.
        if (!isCheck)
        {
            isCheck = true;
            if (m_selectGameObject)
            {
                m_selectGameObject.SetActive(true);
            }
        }
    }

    public void Unselect()
    {
        if (isCheck)
        {
            isCheck = false;
            if (m_selectGameObject)
            {
                m_selectGameObject.SetActive(false);
            }
        }
    }

    public void onClickButton()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        if (m_checkBoxTools)
        {
            m_checkBoxTools.onSelect(this);
        }
    }

    #endregion
}
