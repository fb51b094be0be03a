/*
 * Drives the garage screen. Init wires the tab menu to switch which GarageLayer is visible,
 * initializes every layer, starts the auto-merge timer and shows the saved-reward marker. Show and
 * Hide run a staged open animation: the height tween grows the background, FinishedTweenHeight
 * then plays the scale tweens, and FinishedTweenHeight2 finally shows the tab remembered in
 * m_menuIndex. Slot lookups turn a garage type and team into a layer index and ask that layer for
 * a slot. MergeCar combines the cars of two slots through CarManager, updates both slots, and
 * reports the merge to records, quests and achievements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageUI : UI_Singleton<GarageUI> {

	/// <summary>
	/// Indexed by the garage type's value plus a team offset; see GetCarSlot.
	/// </summary>
	public GarageLayer[] m_layers;

	public dhToggleButtonsB m_menu;

	public GameObject m_layerObject;

	public GameObject m_touchObject;

	[Header("Open Effect")]
	public TweenHeight m_tweenHeight;

	public UISprite m_bgSprite;

	public Transform m_topTrans;

	public TweenScale[] m_openEffectTweenScales;

	[Header("Saved Reward")]
	public GameObject m_savedRewardObject;

	/// <summary>
	/// The tab to reveal when the open animation ends; it is kept across Hide, so reopening returns
	/// to the same tab.
	/// </summary>
	private int m_menuIndex = 0;

	// Use this for initialization
	public void Init() {

		if(m_menu) {
			m_menu.SetSelectIndex( 0);
			// Taps play the button sound and swap layers; SelectMenu does the same swap without
			// the sound.
			m_menu.OnChange = (index) => {
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
				selectLayer( index);
			};
		}

		for(int i = 0; i < m_layers.Length; ++i) {
			m_layers[i].Init();
		}

		// Starts the timed auto-merge from the current buff state.
		OnChangeAutoMergeBuff();
		RefreshSavedReward();

	}

	public void SelectMenu( int index) {
		if(m_menu) {
			m_menu.SetSelectIndex( index);
		}
		selectLayer( index);
	}

	/// <summary>
	/// Exactly one layer is shown; an index outside the array hides them all.
	/// </summary>
	private void selectLayer( int index) {

		m_menuIndex = index;

		for(int i = 0; i < m_layers.Length; ++i) {
			if(i == index) {
				m_layers[i].Show();
			}else {
				m_layers[i].Hide();
			}
		}
	}

	/// <summary>
	/// Layers are not shown here; FinishedTweenHeight2 shows the remembered tab after the tweens.
	/// </summary>
	public void Show() {

		if(m_layerObject) m_layerObject.SetActive( true);
		if(m_touchObject) m_touchObject.SetActive( false);
		if(m_tweenHeight) {
			m_tweenHeight.ResetToBeginning();
			m_tweenHeight.PlayForward();
		}
	}

	/// <summary>
	/// Puts every animated part back in its start state, so the next Show replays the open effect
	/// from the beginning.
	/// </summary>
	public void Hide() {

		if(m_layerObject) m_layerObject.SetActive( false);
		if(m_touchObject) m_touchObject.SetActive( true);

		for(int i = 0; i < m_layers.Length; ++i) {
			m_layers[i].Hide();
		}

		if(m_tweenHeight && m_bgSprite) {
			m_bgSprite.height = (int)m_tweenHeight.from;
		}

		if(m_topTrans) {
			Vector3 pos = m_topTrans.localPosition;
			pos.y = 114;
			m_topTrans.localPosition = pos;
		}

		// Resetting, reversing and disabling leaves each scale tween stopped until
		// FinishedTweenHeight plays it forward.
		for(int i = 0; i < m_openEffectTweenScales.Length; ++i) {
			m_openEffectTweenScales[i].ResetToBeginning();
			m_openEffectTweenScales[i].PlayReverse();
			m_openEffectTweenScales[i].enabled = false;
		}
	}

	public void FinishedTweenHeight() {

		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "popup_open");

		for(int i = 0; i < m_openEffectTweenScales.Length; ++i) {
			m_openEffectTweenScales[i].PlayForward();
		}
	}

	/// <summary>
	/// Shows the remembered tab with Show(true), unlike the tab switch, which calls Show().
	/// </summary>
	public void FinishedTweenHeight2() {
		for(int i = 0; i < m_layers.Length; ++i) {
			if(i == m_menuIndex) {
				m_layers[i].Show( true);
			}else {
				m_layers[i].Hide();
			}
		}
	}


	public override void Refresh() {

		base.Refresh();

		for(int i = 0; i < m_layers.Length; ++i) {
			m_layers[i].Refresh();
		}
	}

	/// <summary>
	/// The layer index is the type's value, shifted by teamID - 1 for teams above 0. A type value
	/// of 1 with teamID 3 reads layer 3, while teamID 0 or 1 reads layer 1. An index past the end
	/// of the array returns null.
	/// </summary>
	public CarSlot GetCarSlot(GarageType type, int teamID, int slotIndex) {

		int index = (int )type;
		if(0 < teamID) {
			index += teamID - 1;
		}

		if(m_layers.Length > index) {
			return m_layers[index].GetCarSlot( slotIndex);
		}
		return null;
	}

	/// <summary>
	/// Searches only the type's own layer, with no team offset, for a car with carID and the given
	/// status, skipping the slot at ignoreSlotIndex.
	/// </summary>
	public CarSlot GetCarSlot(GarageType type, int carID, int ignoreSlotIndex, CarStatus status) {

		int index = (int)type;
		if(m_layers.Length > index) {
			return m_layers[index].GetCarSlotWithCarID( carID, ignoreSlotIndex, status);
		}
		return null;
	}

	public CarSlot GetCarSlotWithCarKey(GarageType type, int teamID, int carKey) {
		int index = (int )type;
		if(0 < teamID) {
			index += teamID - 1;
		}
		
		if(m_layers.Length > index) {
			return m_layers[index].GetCarSlotWithCarKey( carKey);
		}
		return null;
	}

	/// <summary>
	/// Stops every coroutine on this object, not only the timer, before starting a fresh one.
	/// </summary>
	private void OnChangeAutoMergeBuff() {
		StopAllCoroutines();
		StartCoroutine( AutoMergeCarCoroutine());
	}

	/// <summary>
	/// The buff is fetched once, but its Value, read as seconds, is read again before each wait, so
	/// a changed Value sets the next interval. If the buff is absent or at level 0, the coroutine
	/// ends at once.
	/// </summary>
	private IEnumerator AutoMergeCarCoroutine() {
		Buff autoMergeCarBuff = DH_Singleton<BuffManager>.Instance.GetBuff( SkillType.AutoFusion);
		if(autoMergeCarBuff && 0 < autoMergeCarBuff.EnchantLevel) {		// 스킬이 활성화 상태이면
			Debug.Log( autoMergeCarBuff.Value);
			while(true) {
				yield return new WaitForSeconds( (float)autoMergeCarBuff.Value);
				AutoMergeCar();
			}
		}
		StopAllCoroutines();
		yield break;
	}

	/// <summary>
	/// Finds two waiting cars with the fusable ID on the Normal layer. The second search excludes
	/// the first slot's index, so the same slot is not returned twice. With no fusable ID, a
	/// warning is shown instead.
	/// </summary>
	public void AutoMergeCar() {

		Debug.Log( "AutoMergeCar"+ System.DateTime.Now.ToString());
		int fusionCarID = DH_Singleton<CarManager>.Instance.GetValidFusionCarID();

		if(0 < fusionCarID) {
			CarSlot slot1 = GetCarSlot( GarageType.Normal, fusionCarID, -1, CarStatus.Wait);
			if(slot1 != null) {							// slot1 이 있으면
				CarSlot slot2 = GetCarSlot( GarageType.Normal, fusionCarID, slot1.SlotIndex, CarStatus.Wait);
				if(slot2 != null) {						// slot2 가 있으면
					MergeCar( slot1, slot2, true);		// 합치기
				}
			}
		}else {
			UI_Singleton<AlertManager>.Instance.Show( AlertType.Warning, LangPack.Get( "AlertWarningFusionCar"));
		}
	}

	public Car MergeCar(CarSlot slot1, CarSlot car2, bool isAuto) {
		// The first time two nightmare-team cars are merged, an explanation popup is shown and
		// null is returned with no merge; the saved flag lets the next attempt merge.
		if(PlayerPrefs.GetInt(Config.SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY, 0) == 0 && slot1.car.Data.TeamID == Config.CONST_NIGHTMARE_TEAM_ID && car2.car.Data.TeamID == Config.CONST_NIGHTMARE_TEAM_ID) {
			PlayerPrefs.SetInt (Config.SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY, 1);

			FaqDetailPopupData popupData = new FaqDetailPopupData (FaqTable.GetData(19));
			PopupUI.ShowPopup (PopupType.FaqDetailPopup, popupData, null, null, true);
			return null;
		}

		bool buff = false;
		Car mergeCar = DH_Singleton<CarManager>.Instance.MergeCar( slot1.car, car2.car, isAuto, out buff);
		if(mergeCar) {
			
			// If the result keeps the original car's type, it replaces the car in slot1; otherwise
			// slot1 is emptied and the whole garage is redrawn.
			if(slot1.car.Data.Type == mergeCar.Data.Type) {
				slot1.SetCar( mergeCar);
			}else {
				slot1.Clear();
				UI_Singleton<GarageUI>.Instance.Refresh();
			}

			// The effect plays only when the slot's own type matches the result.
			if(slot1.Type == mergeCar.Data.Type) {
				slot1.AnimationMergeEffect();
			}

			// A tier-up buff alert takes priority over the auto-merge alert.
			if(buff) {
				slot1.ShowAlert( LangPack.Get("SelfAlertTierUpBuff"));
			}else if(isAuto) {
				slot1.ShowAlert( LangPack.Get("SelfAlertAutoMerge"));
			}
			// The second slot is cleared only after a successful merge; on failure this method
			// changes neither slot and returns null.
			car2.Clear();

			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_1");

			DH_Singleton<RecordManager>.Instance.Add( RecordType.FusionCar, 1);
			DH_Singleton<QuestManager>.Instance.AddQuestValue( QuestType.CarFusion, 1, mergeCar.Data.id);
			DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.CarFusion, 1);

			UIRoot.Broadcast ("RefreshDropCarBox");

		}
		return mergeCar;
	}
			

	public void RefreshSavedReward() {
		if(m_savedRewardObject) {
			// The marker shows while storage holds at least one item.
			m_savedRewardObject.SetActive( 0 < DH_Singleton<StorageManager>.Instance.GetStorageCount());
		}
	}


}
