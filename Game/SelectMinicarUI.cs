#define NO_SEASON_START_BUFF
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectMinicarUI : RHMonoBehaviour
{
  // 레이어
  public SelectMinicarLayer[] m_layers;
  public dhToggleButtonsB m_menu;
  
  // 팀 버프
  public TeamBuffUI m_teamBuffUI;

  // 셀 덱
  public SelectDeckCarCell[] m_desckCells;
  Dictionary<int, Car> m_selectDeckCars = new Dictionary<int, Car>();
  SelectDeckCarCell m_selectDeckCell;

  public Action <int, Car, Car> OnChangeDeckCar;
  
  // Team Buff
  TeamBuff m_teamBuff;
  public TeamBuff TeamBuff { get { return m_teamBuff; } }
  public Dictionary<int, Car> GetSelectDecks { get { return m_selectDeckCars; } }

  public int GetValidCount()
  {
    int t_nCount = 0;
    foreach( KeyValuePair<int, Car> t_oCar in m_selectDeckCars )
    {
      if( t_oCar.Value != null )
        t_nCount++;
    }
    
    return t_nCount;
  }
  
  public void Init( int[] goals )
  {
    for ( int i = 0; i < goals.Length; i++ )
    {
      m_desckCells[ i ].Show( goals[ i ] );
    }
  }

  void Start()
	{
    for( int i = 0; i < m_desckCells.Length; ++i )
    {
      m_desckCells[i].Init( SelectDeckCell, DeleteDeckCell );

      // 이전에 순서로 초기화되던 것을 다시 셋팅(StageFastEnter에서 처음 Car가 선택되는 데 문제가 발생)
      if( i == 0 )
        SelectDeckCell( m_desckCells[0] );
    }

    m_selectDeckCars.Clear();

 		if( m_menu )
 		{
			m_menu.SetSelectIndex( 0 );
			m_menu.OnChange = ( index ) =>
			{
        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
				selectLayer( index );
			};
		}

    for( int i = 0; i < m_layers.Length; ++i )
			m_layers[i].Init( SelectInventoryCell );
		
    selectLayer( 0 );

    if ( MRUser.Scene != Scene.Pvp )
      // 이펙트 삭제
      UI_Singleton<BuffThumbnailUI>.Instance.Clear();
  }

  private void selectLayer( int index )
  {
    for( int i = 0; i < m_layers.Length; ++i )
		{
      if( i == index )
        m_layers[i].Show();
      else
        m_layers[i].Hide();
    }
  }

	public void SetDeck( int index, Car car )
	{
    if( m_selectDeckCars.ContainsKey( index ) == true )
    {
      if ( OnChangeDeckCar != null )
        OnChangeDeckCar( index, car, m_selectDeckCars[index] );

			m_selectDeckCars[index] = car;
    }
    else
		{
			m_selectDeckCars.Add( index, car );

      if( OnChangeDeckCar != null )
        OnChangeDeckCar( index, car, null );
		}

    checkTeamBuff();
	}

  public void SelectDeckCell( SelectDeckCarCell selectDeckCell )
  {
    if( m_selectDeckCell != selectDeckCell )
    {
      if( m_selectDeckCell )
        m_selectDeckCell.Unselect();

      m_selectDeckCell = selectDeckCell;

      if( selectDeckCell )
        selectDeckCell.Select();
    }
  }

  public void DeleteDeckCell( SelectDeckCarCell selectDeckCell )
  {
    if( selectDeckCell )
    {
      selectDeckCell.UnselectInventoryCell();
      SetDeck( selectDeckCell.Index, null );
      selectDeckCell.Clear();
    }
  }

	public void SelectInventoryCell( SelectMinicarInventoryCell selectCell )
  {
    // 벌써 미니카가 올라가 있다면... 가지고 있는 인벤토리로 옮겨준다.
    Car t_tSameCar = null;
    if( selectCell && selectCell.Car )
		{
      foreach( KeyValuePair<int, Car> temp in m_selectDeckCars )
      {
        if( temp.Value && temp.Value.Data.id == selectCell.Car.Data.id)
        {
          t_tSameCar = temp.Value;
          break;
        }
      }
    }

    // 내리기.
    if( t_tSameCar )
		{
      if( selectCell )
        selectCell.Unselect();

      for( int i = 0; i < m_desckCells.Length; ++i )
        if( m_desckCells[i].Car && m_desckCells[i].Car.Data.id == t_tSameCar.Data.id )
        {
          DeleteDeckCell( m_desckCells[i] );
          SelectDeckCell( m_desckCells[i] );
          break;
        }
		}
    else if( m_selectDeckCell )
		{
      if ( MRUser.Scene == Scene.Pvp )
		  {
        foreach ( KeyValuePair<int, Car> temp in m_selectDeckCars )
		    {
          if( temp.Value && temp.Value.Data.CharacterID == selectCell.Car.Data.CharacterID )
			    {
            UI_Singleton<AlertManager>.Instance.Show( AlertType.Warning,LangPack.Get( "PvpStartPopupSelectMinicarDesc").Replace( "*", string.Empty ));
            return;
          }
        }
      }

      // 지금 선택된 미니카 처리.
      m_selectDeckCell.UnselectInventoryCell();
      m_selectDeckCell.SetTimeAttackStartInventoryCell( selectCell ); 

      // 선택된 미니카 처리!!
      if( selectCell )
			{
        SetDeck( m_selectDeckCell.Index, selectCell.Car );
        selectCell.Select();
      }

      // 다음 객체 선택.
      for( int i = 0; i < m_desckCells.Length; ++i )
      {
        // 끝 번호에 도달 했는데 결국 select할 객체가 없다면 그냥 넘어가도록 한다.
        if( !m_desckCells[i].SelectInventoryCell )
        {
          SelectDeckCell( m_desckCells[i] );
          break;
        }
      }
		}
	}

  private void checkTeamBuff()
	{
		TeamBuff t_oTempTeamBuff = null;

		Dictionary<int, int> t_dCarIdInfo = new Dictionary<int, int>();
		Dictionary<int, int> t_dTeamInfo = new Dictionary<int, int>();

    // 팀 체크.
    foreach( KeyValuePair<int, Car> t_pCarData in m_selectDeckCars )
		{
			if( t_pCarData.Value )
			{
				int t_nCharID = t_pCarData.Value.Data.CharacterID;

				if( t_dCarIdInfo.ContainsKey( t_nCharID ) == true )
					t_dCarIdInfo[ t_nCharID ]++;
				else
					t_dCarIdInfo.Add( t_nCharID, 1 );

				int teamId = t_pCarData.Value.Data.TeamID;
				if( t_dTeamInfo.ContainsKey( teamId ) == true )
					t_dTeamInfo[ teamId ]++;
				else
					t_dTeamInfo.Add( teamId, 1 );
			}
		}

		Dictionary<int, bool> m_dEnabled = new Dictionary<int, bool>();

    // 팀 정보에는 있는데, 이루었다고 판단되는 것을 체크하자.
    for( int i = 0; i < TeamTable.Datas.Count; ++i )
		{
      TeamData data = TeamTable.Datas[ i ];

			int t_nCount = 0;
			for( int k = 0; k < data.TeamCharacterIDs.Length; ++k )
				if( t_dCarIdInfo.ContainsKey( data.TeamCharacterIDs[ k ] ) == true )
					t_nCount++;

			// 체크된 미니카가 2개 이상이면 버프를 기여한 것으로 판단!
			if( t_nCount >= 2 )
			{
				m_dEnabled.Add( data.id, true );

        // 팀 버프가 적용된 상황임
#if NO_SEASON_START_BUFF
        {
        TeamBuff teamBuff = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff( data.id );
        t_oTempTeamBuff = new TeamBuff( TeamTable.GetData( data.id ), teamBuff ? teamBuff.EnchantLevel : 0 );
        t_oTempTeamBuff.SetSkillData( t_nCount ); // 효과가 무엇인지 데이터 필드에 정보를 넣자.
        }
#endif
        break;
			}
		}
    m_teamBuff = t_oTempTeamBuff;

		if ( m_teamBuffUI )
			m_teamBuffUI.Show( t_oTempTeamBuff );
	}

  public List<SelectMinicarInventoryCell> GetInventoryCells( int teamIndex, int characterID )
  {
    List<SelectMinicarInventoryCell> result = m_layers[teamIndex].GetCells( characterID );
    return result;
  }
}
