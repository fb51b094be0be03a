/*
 * The mailbox. On start, localizes every label and fills the grid with one MessageCell per message
 * of MessageManager's inbox, in inbox order.
 */
using UnityEngine;

public class MessagePopup : PopupUI
{
    public ScrollViewGrid m_grid;

    void Start()
    {
        var labels = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(labels);

        if (!m_grid)
            return;
        var messages = DH_Singleton<MessageManager>.Instance.Messages;
        for (int i = 0; i < messages.Count; i++)
        {
            var cell = Util.CreateObject<MessageCell>(m_grid.cacheTransform, m_grid.scrollViewItem);
            if (cell)
            {
                cell.Show(messages[i]);
            }
        }
    }
}
