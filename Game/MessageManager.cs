/*
 * The inbox. With no message server (Config.USE_WWW is off and Config has no message URL) the
 * inbox is the list of message objects kept on this device as one JSON array in PlayerPrefs, in
 * the layout Message reads (id, text, sender, itemType, itemId, itemValue, expireTime, accepted).
 * GetMessages reloads that list, leaving out messages whose time left (expireTime) has run out.
 * Receiving a message pays its reward through MRUtil (an Item through the item's reward pool) and
 * stores it back marked accepted. The PvP season reward is the
 * unaccepted message whose itemType is Config.PVP_REWARD_MESSAGE_ITEMTYPE; its rank and total ride
 * in itemId and itemValue, and PvpRankingRewardPopup pays its pool itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageManager : DH_Singleton<MessageManager>
{
	const string SAVE_MESSAGE_KEY = "SAVE_MESSAGE_KEY";

	List<Dictionary<string, object>> m_datas = new List<Dictionary<string, object>>();
	List<Message> m_messages = new List<Message>();
	public List<Message> Messages { get { return m_messages; } }

	public MessageManager()
	{
		load();
	}

	/// <summary>
	/// True while any message is still to be received.
	/// </summary>
	public bool isNew
	{
		get
		{
			for (int i = 0; i < m_messages.Count; ++i)
			{
				if (!m_messages[i].accepted)
					return true;
			}
			return false;
		}
	}

	public Message PvpRewardMessage
	{
		get
		{
			for (int i = 0; i < m_messages.Count; ++i)
			{
				if (!m_messages[i].accepted && (int)m_messages[i].RewardResult.RewardType == Config.PVP_REWARD_MESSAGE_ITEMTYPE)
					return m_messages[i];
			}
			return null;
		}
	}

	public void GetMessages(Action<bool> cb)
	{
		load();

		if (cb != null)
			cb(true);
	}

	public void ReceiveMessage(Message message, Action<bool> cb)
	{
		int index = m_messages.IndexOf(message);
		if (0 > index || message.accepted)
		{
			if (cb != null)
				cb(false);
			return;
		}

		RewardResult reward = message.RewardResult;
		if (reward.RewardType == RewardType.Item)
		{
			ItemData itemData = ItemTable.GetData(reward.ID);
			if (itemData)
				MRUtil.ReceiveRewardPool(RewardPoolTable.GetData(itemData.RewardPoolID), reward.Value);
		}
		else
		{
			MRUtil.ReceiveReward(reward);
		}

		m_datas[index]["accepted"] = true;
		m_messages[index] = new Message(new JSONObject(m_datas[index]));
		save();

		if (cb != null)
			cb(true);
	}

	void load()
	{
		m_datas.Clear();
		m_messages.Clear();

		List<object> list = JSONObject.Deserialize(PlayerPrefs.GetString(SAVE_MESSAGE_KEY, "[]")) as List<object>;
		if (list == null)
			return;

		for (int i = 0; i < list.Count; ++i)
		{
			Dictionary<string, object> data = list[i] as Dictionary<string, object>;
			Message message = data == null ? null : new Message(new JSONObject(data));
			if (message && TimeSpan.Zero < message.expireTime)
			{
				m_datas.Add(data);
				m_messages.Add(message);
			}
		}
	}

	void save()
	{
		PlayerPrefs.SetString(SAVE_MESSAGE_KEY, JSONObject.Serialize(m_datas));
	}
}
