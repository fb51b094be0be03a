/*
 * Sets up the settings popup and handles its buttons. Start localizes every label, hides several
 * sections and connects each toggle to its stored preference and to the sound, notification or
 * effect system. Refresh fills the user ID from the platform game-services login. The ranking and
 * copy-ID buttons log in on demand before acting. The data-load button is gated by a cooldown that
 * TimerUI counts down, and when the timer finishes it calls RefreshDataLoadButton again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  // SceneManager
using System.Collections.Generic;

using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;


public class SettingPopup : PopupUI
{
  #region member
  
  // Defalut & Lang
  public ToggleSwitch m_bgmToggle;
  public ToggleSwitch m_soundToggle;
  public ToggleSwitch m_pushToggle;
  public ToggleSwitch m_effectToggle;
  public dhToggleButtonsB m_langButtons;
  public UILabel m_versionLabel;
  
  public GameObject m_creditLayerObject;
  
  // user
  public UILabel m_userIDLabel;

  [Header("Other")]
  // data save / load
  public dhUIButton m_dataLoadButton;
  public TimerUI m_dataLoadTimer;

  public GameObject m_couponObject;
  
  // ranking icon
  public UISprite m_rakingIconSprite;

  #endregion

  #region virtual/inherit methods
  
  // Use this for initialization
  void Start() 
	{
    // Every UILabel under the popup, including inactive children found by UnityProxy, gets the
    // language extension before any text is set below.
    List<UILabel> t_arrLabel = UnityProxy.FindComponents <UILabel>( gameObject );
    LanguageHelper.AddonLanguageExt( t_arrLabel );

    {
      // public sections
      UnityProxy.SetGameObjectActive( gameObject, "BG/User", false );
      UnityProxy.SetGameObjectActive( gameObject, "BG/System/Lang", false );
      UnityProxy.SetGameObjectActive( gameObject, "BG/Sub", false );
      UnityProxy.SetGameObjectActive( gameObject, "BG/CloseButton", false );
      // The System group is moved 90 units down in local space, into the room left by the sections
      // hidden above; Start runs once per component, so the shift is applied once.
      UnityProxy.SetGameObjectLocalMoveBy( gameObject, "BG/System/System", 0.0f, -90.0f, 0.0f );

      if ( m_bgmToggle )
      {
        // The toggle is drawn from the stored preference first, so it matches saved state before
        // the callback is attached.
        m_bgmToggle.setStatus( PlayerPrefsManager.IsOnMusic());
        m_bgmToggle.onClickCallback = (bool isOn) =>
        {
          SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_main" );

          m_bgmToggle.setStatus( isOn );
          // The preference is saved before RefreshStatus runs and before the check below reads it
          // back, so whether the BGM stops or plays follows the stored value, not the toggle
          // alone.
          PlayerPrefsManager.SetMusicOn( isOn );
          SoundManager.instance.RefreshStatus();
        
          if( PlayerPrefsManager.IsOnMusic() == false )
          {
            SoundManager.instance.StopBgm();
          }
          else
          {
            SoundManager.instance.PlayBgm();
          }
        };
      }

      if ( m_soundToggle )
      {
        m_soundToggle.setStatus( PlayerPrefsManager.IsOnSFX() );
        m_soundToggle.onClickCallback = (bool isOn) => 
        {
          SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_main" );

          m_soundToggle.setStatus( isOn );
          PlayerPrefsManager.SetSFXOn( isOn );
          SoundManager.instance.RefreshStatus();
        
          // Only switching effects off acts on the drone loop, and only while the drone decoration
          // is playing; switching effects back on does not restart it here.
          if ( isOn == false )
          {
            // 드론 소리꺼짐
            if ( UI_Singleton<DecorationManager>.Instance.m_droneObject && UI_Singleton<DecorationManager>.Instance.m_droneObject.status == CommonStatus.Play )
              SoundManager.instance.StopSound( SoundManager.SoundType.effect, "drone" );
          }
        };
      }

      if ( m_pushToggle )
      {
        m_pushToggle.setStatus( PlayerPrefsManager.IsOnServerPush() );
        m_pushToggle.onClickCallback = (bool isOn) => 
        {
          SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_main" );

          m_pushToggle.setStatus( isOn );
          PlayerPrefsManager.SetServerPush( isOn );

          // Turning push off cancels every pending local notification; turning it on schedules
          // nothing here.
          if ( isOn == false )
            DH_Singleton<NotificationManager>.Instance.CancelAllLocalNotification();
        };
      }
      
      if ( m_effectToggle )
      {
        m_effectToggle.setStatus( DH_Singleton<MRUser>.Instance.EffectEnabled );
        m_effectToggle.onClickCallback = ( bool isOn ) =>
        {
          SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_main" );
          m_effectToggle.setStatus( isOn );
          DH_Singleton<MRUser>.Instance.EffectEnabled = isOn;
          // The flag is stored on MRUser first and then broadcast as "OnChangeEffectEnabled"
          // through UIRoot, so any listening component can read the new value.
          UIRoot.Broadcast( "OnChangeEffectEnabled" );
        };
      }



      if ( m_langButtons )
      {
        m_langButtons.SetSelectIndex( 2 );
        m_langButtons.OnChange = (index) =>
        {
          SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_main" );
          LangPack.ChangeLangType( ( LangPack.LangType )index );
        };
      }

      if( m_versionLabel )
        m_versionLabel.text = "VER." + Config.CURRENT_GAME_VERSION;

      if( m_dataLoadTimer )
      {
        // The timer shows MM:SS and is stopped and reset so that it stays idle until
        // RefreshDataLoadButton starts it; when a countdown ends, the callback re-checks the
        // cooldown and enables the button.
        m_dataLoadTimer.setTextType( TimerUI.TextType.MMSS );
        m_dataLoadTimer.stopTimer();
        m_dataLoadTimer.Reset();
        m_dataLoadTimer.setFinishedCallback( () =>
            {
              RefreshDataLoadButton();
            } );
      }

        if ( m_couponObject )
          m_couponObject.SetActive( false );
    }
  }

  public override void Refresh()
  {
    // After the base refresh, the user ID label shows the game-services identifier, or the
    // localized "empty" text while the local user is not logged in.
    base.Refresh();

    // user
    if ( m_userIDLabel )
        m_userIDLabel.text = string.Format("[0ffffc]USER ID:[-] {0}", 
            !NPBinding.GameServices.LocalUser.IsAuthenticated ? LangPack.Get("SettingPopupUserIdEmptyDesc") : NPBinding.GameServices.LocalUser.Identifier);
  }
  
  #endregion


  #region func

	/// <summary>
	/// Runs Refresh again so the user ID line picks up text in the newly chosen language.
	/// </summary>
	void OnChangeLang()
	{
    Refresh();
  }

  // 계정 정보 갱신.
  public void RefreshDataLoadButton()
  {
    // ValidAD returning true means the load action is available now. When it returns false, the
    // timer counts down to the time stored under the same ID, ticking every 1 second, and the
    // button stays disabled until the finished callback calls this method again.
    bool t_bEnabled = DH_Singleton<DestoryTimeStorageManager>.Instance.ValidAD( Config.AD_DESTORY_STORAGE_DATA_LOAD_ID );
    if ( m_dataLoadTimer )
    {
      m_dataLoadTimer.stopTimer();
      m_dataLoadTimer.Reset();
      if ( t_bEnabled == false )
        m_dataLoadTimer.startTimer( DH_Singleton<DestoryTimeStorageManager>.Instance.GetDateTime( Config.AD_DESTORY_STORAGE_DATA_LOAD_ID ), 1.0f );
    }

    if ( m_dataLoadButton )
      m_dataLoadButton.Enabled = t_bEnabled;
  }

  #endregion


  #region event

  /// <summary>
  /// Shows the busy indicator, then reaches the leaderboard in one of three ways: it reports at
  /// once if the user is already logged in, logs in first and then reports, or hides the indicator
  /// if game services are unavailable. Each of these paths, including a failed login, ends by
  /// hiding the indicator.
  /// </summary>
  public void onClickRanking()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );

    CommonIndicatorManager.Show();

    if ( NPBinding.GameServices.IsAvailable() == true )
    {
      if ( NPBinding.GameServices.LocalUser.IsAuthenticated == true )
      {
        // Load Rating
        reposrtScroe();
      }
      else
      {
        // Login is asynchronous. On success the score report starts from inside this callback, and
        // the user ID label is refreshed whether or not the login succeeded.
        NPBinding.GameServices.LocalUser.Authenticate( ( _success, _error ) =>
        {
          // Check if user has logged in successfully
          if ( _success == true )
          {
            Debug.Log( "Sign-In Successfully" );
            Debug.Log( "Local User Details : " + NPBinding.GameServices.LocalUser );

            // Load Rating
            reposrtScroe();
          }
          else
          {
            Debug.Log( "Sign-In Failed with error " + _error );

            CommonIndicatorManager.Hide( 1 );
          }

          // Update status in UI
          Refresh();

          // Remove delegate references after process completes
          NPBinding.GameServices.LocalUser.Authenticate( null );
        } );
      }
    }
    else
    {
      CommonIndicatorManager.Hide( 1 );
    }
  }

  /// <summary>
  /// Reports the player's FusionCar record as the score for the configured leaderboard. On success
  /// it opens that leaderboard with today's time scope. The indicator is hidden once the report
  /// callback returns, not when the leaderboard view is closed.
  /// </summary>
  void reposrtScroe()
  {
    // Report score
    NPBinding.GameServices.ReportScoreWithGlobalID( Config.LEADERBOARD_ID, DH_Singleton<RecordManager>.Instance.Get( RecordType.FusionCar ), ( _success, _error ) =>
        {
          // Set action based on result
          if ( _success == true )
          { 
            Debug.Log( "Request to report score to leaderboard with GID= " + Config.LEADERBOARD_ID + " finished successfully." );

            NPBinding.GameServices.ShowLeaderboardUIWithGlobalID( Config.LEADERBOARD_ID, eLeaderboardTimeScope.TODAY, ( _errorShow ) =>
                {
                  Debug.Log( "Leaderboard view dismissed." );
                  Debug.Log( "Error= " + _errorShow.GetPrintableString() + "." );
                } );
          }
          else
          {
            Debug.Log( "Request to report score to leaderboard with GID= " + Config.LEADERBOARD_ID + " failed." );
            Debug.Log( "Error= " + _error.GetPrintableString() + "." );
          }
          
          CommonIndicatorManager.Hide( 1 );
        } );
  }


  public void onClickReview()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
  }

  public void onClickGameCenter()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
  }

  // 고객센터
  public void onClickContact()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
  }

  // load
  public void onClickLoadData()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
    // Same ValidAD check that enables the load button, so a press during the cooldown does
    // nothing.
    if( DH_Singleton<DestoryTimeStorageManager>.Instance.ValidAD( Config.AD_DESTORY_STORAGE_DATA_LOAD_ID ) == true )
    {
      CommonYesNoPopupData t_oYesNoData = new CommonYesNoPopupData( "download", LangPack.Get( "DataDownloadDesc_1" ), LangPack.Get( "DataDownloadDesc_2" ) );
    }
  }

  // save
  public void onClickSaveData()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
    CommonYesNoPopupData t_oYesNoData = new CommonYesNoPopupData( "upload", LangPack.Get( "DataUploadDesc_1" ), LangPack.Get( "DataUploadDesc_2" ) );
  }

  public void onClickCredit()
  {
    // Credits only hides this popup.
    HideUI();
  }

  public void onClickCoupon()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );
    // Opens the coupon popup with no data and no OK or cancel actions.
    ShowPopup( PopupType.CouponPopup, null, null, null );
  }


  public void onClickIntro()
  {
    SoundManager.instance.PlaySound( SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString() );

    // Loads the scene by name, so a scene called "Intro" must be in the build's scene list.
    SceneManager.LoadScene( "Intro" );
  }

	// Copy User ID
	public void onClickCopyUserID()
	{
    // Copies at once if the user is logged in. Otherwise the indicator is shown only on the login
    // path, and the ID is copied only if the login succeeds. The indicator is hidden and the label
    // refreshed in every case.
    if ( NPBinding.GameServices.LocalUser.IsAuthenticated == true )
    {
      UniClipboard.SetText( NPBinding.GameServices.LocalUser.Identifier );
      UI_Singleton<AlertManager>.Instance.Show( AlertType.Normal, LangPack.Get("CompleteCopy") );
    }
    else
    {
      CommonIndicatorManager.Show();
      NPBinding.GameServices.LocalUser.Authenticate( ( _success, _error ) =>
          {
            // Check if user has logged in successfully
            if ( _success == true )
            {
              Debug.Log( "Sign-In Successfully" );
              Debug.Log( "Local User Details : " + NPBinding.GameServices.LocalUser );

              UniClipboard.SetText( NPBinding.GameServices.LocalUser.Identifier );
              UI_Singleton<AlertManager>.Instance.Show( AlertType.Normal, LangPack.Get("CompleteCopy") );
            }
            else
            {
              Debug.Log( "Sign-In Failed with error " + _error );
            }

            CommonIndicatorManager.Hide( 1 );

            // Update status in UI
            Refresh();

            // Remove delegate references after process completes
            NPBinding.GameServices.LocalUser.Authenticate( null );
          } );
    }
  }
  
  #endregion
}
