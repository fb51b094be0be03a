using Lorneren;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보상 결과 값
/// </summary>
public class RewardResult : Nullable
{
	public RewardType RewardType {get; protected set;}
	public int ID { get; protected set; }
	public int Value { get; set; }

	public RewardResult( RewardType type, int id, int value )
	{
		this.RewardType = type;
		this.ID = id;
		this.Value = value;
	}
	
	public RewardResult(JSONObject json)
	{
		this.RewardType = Util.Parse<RewardType>(json.GetString("itemType"));
		this.ID = json.GetInt("itemId");
		this.Value = json.GetInt("itemValue");
	}
}

/// <summary>
/// 보상 결과 값 모음 리스트
/// </summary>
public class RewardResultList : MonoBehaviour
{
	private List<RewardResult> m_list = new List<RewardResult>();
	public List<RewardResult> List { get { return m_list; } }
	
	public void Clear()
	{
		m_list.Clear();
	}
	
	/// <summary>
	/// 리스트에 보상을 추가한다.
	/// </summary>
	/// <param name='type'>보상 유형.</param>
	/// <param name='id'>보상 식별자.</param>
	/// <param name='value'>보상 값.</param>
	public void Add( RewardType type, int id, int value )
	{
		// 보상 유형 식별자를 검토한다.
		// 기존에 있던 보상이라면, 값만 증가한다.
		for(int i = 0; i < m_list.Count; ++i)
		{
			if(m_list[i].RewardType == type && m_list[i].ID == id)
			{
				m_list[i].Value += value;
	
				return;
			}
		}
		
		m_list.Add(new RewardResult(type, id, value));
	}
}
