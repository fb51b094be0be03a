/*
 * A paged help popup: the slider changes which page object is active. When the popup opens as a
 * first-time guide, the close button stays hidden until the last page. Destroying the popup
 * records a guide_end analytics event when the manager reports it as valid.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpPopup : PopupUI {

	public GameObject[] m_layers;

	public SliderScrollView m_sliderScrollView;

	public GameObject m_closeButtonObject;

	private bool m_first = false;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null) {

		// Popup data that is not a HelpPopupData, or has first unset, counts as a normal open, and
		// the close button shows at once.
		HelpPopupData helpPopupData = popupData as HelpPopupData;
		m_first = helpPopupData != null && helpPopupData.first;

		if(m_closeButtonObject != null)
		{
			m_closeButtonObject.SetActive(!m_first);
		}

		if(m_sliderScrollView != null)
			m_sliderScrollView.cacheGameObject.SetActive( true);

		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}

	// Use this for initialization
	private void Start () {

		// Applies language extensions to every label under the popup.
		List<UILabel> labels = UnityProxy.FindComponents<UILabel> (gameObject);
		LanguageHelper.AddonLanguageExt (labels);


		if(m_sliderScrollView != null) {
			m_sliderScrollView.OnChange = (index, obj) => {
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main");
				SetIndex( index);
			};
		}
	}

	/// <summary>
	/// Example with 4 pages and m_first true: the close button shows only at index 3. With m_first
	/// false it always shows.
	/// </summary>
	private void SetIndex( int index) {
		for(int i = 0; i < m_layers.Length; ++i) {
			m_layers[i].SetActive( index == i);
		}

		if(m_closeButtonObject != null)
		{
			m_closeButtonObject.SetActive(!m_first || index == m_layers.Length - 1);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(DH_Singleton<AnalyticsManager>.Instance.isValid("guide_end"))
		{
			DH_Singleton<AnalyticsManager>.Instance.Set( AnalyticsDateType.One, "guide_end");	
		}
	}
}
