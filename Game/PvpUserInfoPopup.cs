/*
 * Shows another player's rank row and deck from a PvpRank passed in the popup data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpUserInfoPopup : PopupUI
{
	public PvpRankUI m_rankUI;
	public CarUI[] m_deckCarUIs;
	
	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{	
		PvpUserInfoPopupData data = popupData as PvpUserInfoPopupData;
		if(data && data.PvpRank)
		{
			if(m_rankUI)
				m_rankUI.Show(data.PvpRank.Rank, data.PvpRank.Nickname, data.PvpRank.Score);
			
			// The deck is keyed by slot index; a slot without an entry leaves its CarUI unchanged.
			Dictionary<int, Car> cars = data.PvpRank.Decks;
			for(int i = 0; i < m_deckCarUIs.Length; i++)
			{
				if(cars.ContainsKey(i))
					m_deckCarUIs[i].Show(cars[i]);
			}
		}
		
		base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param);
	}
}

public class PvpUserInfoPopupData : PopupData
{
	/// <summary>
	/// Ranking entry to display; when it is null, only the base popup opens.
	/// </summary>
	public PvpRank PvpRank;
	
	public PvpUserInfoPopupData(PvpRank pvpRank)
	{
		PvpRank = pvpRank;
	}
}
