/*
 * One inbox message in the mailbox: its sender and text, and a receive button while it is not
 * yet received. A tap receives it through MessageManager, which pays it once and refuses it after
 * that; the cell then shows it received.
 */
using UnityEngine;

public class MessageCell : MonoBehaviour
{
    public UILabel m_senderLabel;
    public UILabel m_textLabel;
    public GameObject m_receiveButtonObject;
    public GameObject m_receivedObject;

    Message m_message;

    public void Show(Message message)
    {
        m_message = message;
        if (!message)
            return;

        if (m_senderLabel)
        {
            m_senderLabel.text = message.sender;
        }
        if (m_textLabel)
        {
            m_textLabel.text = string.Join("\n", message.texts.ToArray());
        }
        setAccepted(message.accepted);
    }

    public void onClick()
    {
        if (!m_message)
            return;

        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        DH_Singleton<MessageManager>.Instance.ReceiveMessage(m_message, result =>
        {
            if (result)
            {
                setAccepted(true);
                UI_Singleton<BadgeManager>.Instance.Refresh();
            }
        });
    }

    void setAccepted(bool accepted)
    {
        if (m_receiveButtonObject)
        {
            m_receiveButtonObject.SetActive(!accepted);
        }
        if (m_receivedObject)
        {
            m_receivedObject.SetActive(accepted);
        }
    }
}
