/*
 * Shows the current user's nickname in the assigned label at start, only when both exist.
 */
using UnityEngine;

public class MyNicknameUI : MonoBehaviour {
    public UILabel m_label;
    void Start () {
	    if (m_label && DH_Singleton<MRUser>.Instance.Nickname != null) {
            m_label.text = DH_Singleton<MRUser>.Instance.Nickname;
        }
	}
}
