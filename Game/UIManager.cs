/*
 * Holds the UI root, camera and background, and handles app-level events. Awake keeps only the
 * singleton instance, which sizes the UIRoot once. Escape runs a back action that closes the top
 * popup or drop-down menu, or shows a quit popup. Pausing, resuming and quitting save the quit
 * time and schedule or cancel local notifications.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : UI_Singleton<UIManager>
{
	public bool isIngame = false;
	public Transform uiParent { get { return uiCamera.transform; } }
	public UIRoot uiRoot;
	public Camera uiCamera;
	public Camera[] cameras;
	public GameObject BackGround;

	public float ManualHeight;
	public float ManualWidth;
	public float MaxManualHeight;
	public float MaxManualWidth;

	public bool isDontDestory;

	public bool isScissorRect;
	private bool isInit = false;

	bool isAwaked = false;
	void Awake()
	{
		isAwaked = true;
		// Any duplicate is destroyed, so only the singleton reaches Init.
		if (UI_Singleton<UIManager>.Instance != this) {
			DestroyObject (this.gameObject);
		} else {
			Init ();
		}
	}

	public void Init()
	{
		// Runs once, and only after Awake, so a call made before Awake does nothing.
		if (!isInit && isAwaked) {
			isInit = true;

			if (MaxManualHeight > ManualHeight)
				MaxManualHeight = ManualHeight;

			if (MaxManualWidth > ManualWidth)
				MaxManualWidth = ManualWidth;

            // Keeps the design height but raises it when the screen is narrower than the design
            // aspect, so ManualWidth still fits. With a 720x1280 design on a 1080x2400 screen,
            // 1080*(1280/2400)=576 units are visible, 720/576=1.25, so the height becomes 1600. A
            // wider screen gives a ratio below 1, and Max keeps 1280.
            uiRoot.manualHeight = Mathf.FloorToInt(Mathf.Max(ManualHeight, ManualHeight * (ManualWidth / (Screen.width * (ManualHeight / Screen.height)))));
			if (isDontDestory) {
				DontDestroyOnLoad (this.gameObject);
			}

			this.ShowBackGround ();
		}
	}

	public void ShowBackGround()
	{
		if (BackGround) {
			BackGround.gameObject.SetActive (true);
		}
	}

	public void HideBackGround()
	{
		if (BackGround) {
			BackGround.gameObject.SetActive (false);
		}
	}

	void LateUpdate()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString (), false);
			GoBackState ();
		}
	}

	public void GoBackState()
	{
		DH_Singleton<StandbyModeManager>.Instance.Action ();

		if (CommonIndicatorManager.IsShowIndicator)
			return;
		
		// Only the topmost popup is handled; one that is neither a time-attack start popup nor
		// flagged to close on back stays open.
		if (PopupUI.popupStack.Count > 0) {
			if (PopupUI.popupStack[PopupUI.popupStack.Count - 1] is TimeAttackStartPopup) {
				TimeAttackStartPopup popup = PopupUI.popupStack[PopupUI.popupStack.Count - 1] as TimeAttackStartPopup;

				if (popup) {
					popup.HideUI ();
					popup.onClickBack ();
				}
			}else if (PopupUI.popupStack [PopupUI.popupStack.Count - 1].isAndroidBackButtonClose) {
				PopupUI.HidePopup ();
			}
		} else if (UI_Singleton<GameUI>.Instance.IsDropDownMenuOpen) {
			UI_Singleton<GameUI>.Instance.HideDropDownMenu ();
		} else {
			PopupUI.ShowPopup (PopupType.QuitPopup, null, () => {
				Application.Quit ();
			}, null, true);
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused) {

			if (MRUser.isEnterGame) {
				DH_Singleton<MRUser>.Instance.SaveQuitTime ();
			}
			// No notification is scheduled while the ad flag is set; resuming clears that flag.
			if (!MRUtil.isShowAd) {
				DH_Singleton<NotificationManager>.Instance.ScheduleLocalNotification ();
			}
		} else {
			MRUtil.isShowAd = false;
			DH_Singleton<NotificationManager>.Instance.CancelAllLocalNotification ();

			if (MRUser.Scene == Scene.Game) {
				MRUtil.ShowOfflineRewardPopup();	
			}
		}
	}
	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit ();
		if (MRUser.isEnterGame) {
			DH_Singleton<MRUser>.Instance.SaveQuitTime ();
		}
		DH_Singleton<NotificationManager>.Instance.ScheduleLocalNotification ();
	}

	void Start()
	{
		DH_Singleton<StandbyModeManager>.Instance.ReloadInvoke();
	}

	public void InvokeStandbyMode(int sec)
	{
		// Restarting the timer keeps at most one standby popup pending.
		if(IsInvoking("showStandbyPopup"))
			CancelInvoke("showStandbyPopup");
		
		Invoke ("showStandbyPopup", sec);
	}

	void showStandbyPopup()
	{
		DH_Singleton<StandbyModeManager>.Instance.ShowStandbyModePopup ();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		CancelInvoke ();
	}
}
