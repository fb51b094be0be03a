/*
 * Show activates the object and sets the grade text, and Hide deactivates it.
 */
using UnityEngine;

public class StatGradeUI : RHMonoBehaviour
{
    public UILabel m_textLabel;

    public void Show(string s)
    {
        this.cacheGameObject.SetActive(true);

        if (m_textLabel) m_textLabel.text = s;
    }

    public void Hide()
    {
        this.cacheGameObject.SetActive(false);
    }
}
