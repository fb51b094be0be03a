/*
 * Keeps the player's per-track progress and the chosen track, saving both to PlayerPrefs as JSON
 * and an int. LoadDatas must run LoadTrackData before LoadSelectTrack, because the first may save
 * a default selection that the second then reads back. LoadTrackData adds any table track that has
 * no save entry, so tracks added to TrackTable later show up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorneren;
using MiniJSON;

public class TrackManager : DH_Singleton<TrackManager> 
{
	List<Track> m_tracks = new List<Track>();
	public List<Track> Tracks { get { return m_tracks; } }
	
	Track m_selectTrack;
	public Track selectTrack { get { return m_selectTrack; } }
	#region ----- Managing Methods -----
    public void LoadDatas()
    {
		LoadTrackData();
		LoadSelectTrack();
	}
	
	public void LoadTrackData()
	{
		m_tracks.Clear();
		
		string str = PlayerPrefs.GetString(Config.SAVE_TRACK_KEY, string.Empty);
		// An empty or missing save skips this block, so every track below is built fresh from the
		// table.
		if(0 < str.Length)
		{
			List<object> saveData = Json.Deserialize(str) as List<object>;
			foreach (Dictionary<string, object> v in saveData)
			{
				m_tracks.Add(new Track(v));
			}
		}
		
		// Reconciles only when the counts differ: for example, 3 saved tracks and 5 table rows
		// append the 2 table rows whose ids have no saved track.
		if(m_tracks.Count != TrackTable.Datas.Count)
		{
			List<TrackData> datas = TrackTable.Datas;
			for (int i = 0; i < datas.Count; ++i)
			{
				bool isNotContain = true;
				for (int j = 0; j < m_tracks.Count; ++j)
				{
					if(datas[i].id == m_tracks[j].Data.id)
					{
						isNotContain = false;
						break;
					}
				}
				if(isNotContain)
				{
					Track track = new Track(datas[i]);
					m_tracks.Add(track);
					// Track id 1 becomes the default selection only when no selection has ever
					// been saved.
					if(track.Data.id == 1 && !PlayerPrefs.HasKey(Config.SAVE_SELECT_TRACK_KEY))
					{
						m_selectTrack = track;
					}
				}
			}
			// Saves at once so the appended tracks and the default selection are there on the next
			// load.
			SaveTrackData();
			SaveSelectTrack();
		}
	}
	
	public void SaveTrackData()
	{
		List<Dictionary<string, object>> saveData = new List<Dictionary<string, object>>();
		for (int i = 0; i < m_tracks.Count; ++i)
		{
			saveData.Add(m_tracks[i].getSaveData());
		}
		string str = Json.Serialize(saveData);
		PlayerPrefs.SetString(Config.SAVE_TRACK_KEY,  str.ToString());
	}
	
	public Track GetTrack(int id)
	{
		for (int i = 0; i < m_tracks.Count; i++)
		{
			if(m_tracks[i].Data.id == id)
			{
				return m_tracks[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Saves and broadcasts only when the track exists and its own AddTrackSlot reports success.
	/// </summary>
	public void AddTrackSlot(int trackID, bool isFree = true)
	{
		Track track = GetTrack(trackID);
		if(track && track.AddTrackSlot(isFree))
		{
			SaveTrackData();
			UIRoot.Broadcast("ChangeTrackSlot");
		}
	}
	
	public void LoadSelectTrack()
	{
		if(PlayerPrefs.HasKey(Config.SAVE_SELECT_TRACK_KEY))
		{
			// GetTrack returns null for a saved id that is no longer in the list, which leaves no
			// selection.
			m_selectTrack = GetTrack(PlayerPrefs.GetInt(Config.SAVE_SELECT_TRACK_KEY, 1));
		}
	}
	
	public void SaveSelectTrack()
	{
		if(m_selectTrack)
		{
			PlayerPrefs.SetInt(Config.SAVE_SELECT_TRACK_KEY, m_selectTrack.Data.id);	
		}
	}
	
	public void SelectTrack(int id)
	{
		// The field is set even when the id is unknown, but entering and saving happen only for a
		// found track.
		m_selectTrack = GetTrack(id);
		if(m_selectTrack)
		{
			UI_Singleton<GameLayer>.Instance.EnterTrack(id);
			SaveSelectTrack();
		}
	}
	#endregion
}
