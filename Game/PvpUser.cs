/*
 * Opponent built from server JSON; its deck and team buff are decoded lazily from the PvpInfo
 * string on the first GetDeck call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PvpUser : Nullable
{
	Dictionary<int, Car> m_deck;
	TeamBuff m_teamBuff;
	
	public int Score
	{
		get; protected set;
	}
	
	public string Nickname
	{
		get; protected set;
	}
	
	public string uid
	{
		get; protected set;
	}
	
	public string PvpInfo
	{
		get; protected set;
	}
	
	/// <summary>
	/// Null until GetDeck has decoded the deck.
	/// </summary>
	public TeamBuff TeamBuff
	{
		get { return m_teamBuff; }
	}
	
	public PvpUser(JSONObject json)
	{
		if(null != json)
		{
			// Score is read unconditionally; the other fields stay null when their key is missing.
			Score = json.GetInt("score");
			
			if(null != json.Get("nickName"))
				Nickname = json.GetString("nickName");
			
			if(null != json.Get("uid"))
				uid = json.GetString("uid");
			
			if(null != json.Get("pvpInfo"))
				PvpInfo = json.GetString("pvpInfo");
		}
		
		m_deck = null;
	}
	
	public Dictionary<int, Car> GetDeck()
	{
		// The deck is cached after the first decode; a null result is decoded again on the next
		// call.
		if(null == m_deck)
		{
			m_teamBuff = null;
			m_deck = MRUtil.DeserializePvpInfoB(PvpInfo, true, out m_teamBuff);
		}
		
		return m_deck;
	}
}
