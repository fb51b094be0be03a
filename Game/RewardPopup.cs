/*
 * Fills a reward popup from RewardPopupData, using either a reward pool entry or direct values,
 * and shows an icon, a car sprite, a value, a title and a description before handing off to the
 * base popup. With a pool entry, only the first reward slot is shown. Without one, the popup shows
 * a car or an icon-and-value pair. Both paths feed a shared car branch that sets the car sprite
 * and the name label. onClick plays a sound and hides the popup.
 */
using System;
using UnityEngine;

/// <summary>
/// 보상 팝업
/// </summary>
public class RewardPopup : PopupUI
{
    /// <summary>
    /// 보상 아이콘 이미지
    /// </summary>
    public UISprite m_iconSprite;
    public UISprite m_carSprite;

    /// <summary>
    /// 보상 타이틀 문구
    /// </summary>
    public UILabel m_titleLabel;

    /// <summary>
    /// 보상 값 문구
    /// </summary>
    public UILabel m_valueLabel;

    /// <summary>
    /// 보상 설명 문구
    /// </summary>
    public UILabel m_desclabel;

    /// <summary>
    /// 파티클
    /// </summary>
    public ParticleSystems m_particles;

    /// <summary>
    /// 이미지 매칭용 리스트
    /// </summary>
    public static string[] m_iconNames =
    {
      "icon_track_slot_1"
     ,"garage_light"        // 전력.
     ,"quest_cash"          // 지폐.
     ,"quest_gold"          // 코인.
     ,"icon_rare_box"       // 차량 보상 상자.
    };

	void Start()
	{
		System.Collections.Generic.List<UILabel> labels = UnityProxy.FindComponents<UILabel>(gameObject);
		LanguageHelper.AddonLanguageExt(labels);
	}

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "effect_fireworks");

        RewardPopupData data = popupData as RewardPopupData;
        if (data != null)
        {
            int count = 0;
            CarData car = null;

            if (data.Data != null)
            {
                // Only index 0 of the pool's arrays is read, so RewardTypes, RewardIDs and
                // RewardValues are expected to be non-empty and aligned.
                if (data.Data.RewardTypes[0] == RewardType.Car)
                {
                    car = CarTable.GetData(data.Data.RewardIDs[0]);
                    // count is only set here, so a car passed through carData always shows without
                    // a multiplier.
                    count = data.Data.RewardValues[0];
                }
                else if (data.Data.RewardTypes[0] == RewardType.CarBox)
                {
                    var box = CarBoxTable.GetData(data.Data.RewardIDs[0]);
                    if (box)
                    {
                        Util.SetUISpriteFileName(m_iconSprite, box.IconFileName, true);
                        if (m_iconSprite)
                        {
                            m_iconSprite.cachedGameObject.SetActive(true);
                        }

                        if (m_valueLabel)
                        {
                            // Groups thousands, e.g. 12345 becomes 12,345, using the current
                            // culture's separator.
                            m_valueLabel.text = string.Format("{0:#,##0}", data.Data.RewardValues[0]);
                        }
                    }
                }
                else if (data.Data.RewardTypes[0] < RewardType.Car)
                {
                    // Types below Car index m_iconNames by their enum value, so that array's order
                    // must follow RewardType's order; types at or above Car other than Car and
                    // CarBox leave the icon and value unset.
                    Util.SetUISpriteFileName(m_iconSprite, m_iconNames[(int)data.Data.RewardTypes[0]], true);

                    if (m_iconSprite)
                    {
                        m_iconSprite.cachedGameObject.SetActive(true);
                    }

                    if (m_valueLabel)
                    {
                        m_valueLabel.text = string.Format("{0:#,##0}", data.Data.RewardValues[0]);
                    }
                }
            }
            else
            {
                if (data.carData)
                {
                    car = data.carData;
                }
                else
                {
                    if (m_valueLabel)
                    {
                        m_valueLabel.text = string.Format("{0:#,##0}", data.value);
                    }

                    Util.SetUISpriteFileName(m_iconSprite, data.icon, true);
                    if (m_iconSprite)
                    {
                        m_iconSprite.cachedGameObject.SetActive(true);
                    }
                }
            }

            if (car)
            {
                Util.SetUISpriteFileName(m_carSprite, car.IconFileName, true);
                if (m_carSprite)
                {
                    m_carSprite.cachedGameObject.SetActive(true);
                    // Scales the sprite uniformly by the car's IconScale, e.g. 1.5 gives (1.5,
                    // 1.5, 1.5).
                    m_carSprite.cachedTransform.localScale = Vector3.one * car.IconScale;
                }

				if(m_valueLabel)
				{
					// The multiplier appears only above one: count 3 shows "name x3", while 0 or 1
					// shows the name alone.
					if(1 < count)
					{
	                    m_valueLabel.text = string.Format("{0} x{1}", car.name_eng, count);
					}
					else
					{
	                    m_valueLabel.text = car.name_eng;
					}
				}
            }

            if (m_titleLabel)
            {
                m_titleLabel.text = data.title;
            }

            if (m_desclabel)
            {
                m_desclabel.text = data.desc;
            }

            if (m_particles)
            {
                // Sets particle depth to LowDepth + 5, and the particles are shown only when
                // isViewParticle is set.
                m_particles.SetDepth(LowDepth + 5);
                m_particles.gameObject.SetActive(data.isViewParticle);
            }
        }

        // Called after the widgets are filled, and also when popupData is not RewardPopupData.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// 버튼 이벤트
    /// </summary>
    public void onClick()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy");

        HideUI();
    }
}
