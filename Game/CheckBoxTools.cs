/*
 * Keeps one check box selected at a time. Start numbers the items by their array position. A
 * clicked item calls onSelect, which records it, redraws every item through SelectItem and passes
 * the new index to SelectCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CheckBoxTools : MonoBehaviour
{
    public CheckBoxItem[] m_checkBoxItems;
    public Action<int> SelectCallback;

    private CheckBoxItem m_selectItem;

    /// <summary>
    /// Returns 0 until an item has been chosen through onSelect, so "nothing chosen" reads the same
    /// as item 0.
    /// </summary>
    public int GetIndex
    {
        get
        {
            if (m_selectItem)
            {
                return m_selectItem.Index;
            }
            return 0;
        }
    }

    private void Start()
    {
        for(int i = 0; i < m_checkBoxItems.Length; i++)
        {
            m_checkBoxItems[i].Index = i;
        }
    }

    public void SelectItem(int index)
    {
        for(int i = 0; i < m_checkBoxItems.Length; i++)
        {
            if(i == index)
            {
                m_checkBoxItems[i].Select();
            }
            else
            {
                m_checkBoxItems[i].Unselect();
            }
        }
    }

    public void onSelect(CheckBoxItem item)
    {
        // Reselecting the current item is ignored, so the callback fires only when the choice
        // changes.
        if(m_selectItem != item)
        {
            m_selectItem = item;
            SelectItem(item.Index);
			if(SelectCallback != null)
			{
				SelectCallback(item.Index);
			}
        }
    }
}
