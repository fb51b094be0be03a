/*
 * Shows one alert at a time: the label and object at the alert type's index are filled in and
 * activated, then hidden automatically after one second. A new alert that arrives while one is
 * visible hides the current one first, so the newest message replaces it.
 */
using UnityEngine;

/// <summary>
/// 警告
/// </summary>
public class AlertManager : UI_Singleton<AlertManager>
{
    public UILabel[] m_labels;
	public GameObject[] m_objects;

	bool isView;

    public void Show(AlertType type, string s)
    {
		if (!isView) {
			isView = true;
			// Both arrays must be ordered like AlertType, because its integer value is used as the
			// index.
			m_labels [(int)type].text = s;
			m_objects [(int)type].SetActive (true);

			Invoke ("Hide", 1f);
			if (type == AlertType.Warning) { // 警告
				SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "warning", false);
			}
		} else {
			Hide ();
			// Hide has just cleared isView, so this inner call takes the first branch and the
			// recursion goes only one level deep.
			Show (type, s);
		}

    }
	public void Hide()
	{
		if (IsInvoking ("Hide")) {
			CancelInvoke ("Hide");
		}
		for (int i = 0; i < m_objects.Length; ++i) {
			m_objects [i].SetActive (false);
		}
		isView = false;
	}
}
