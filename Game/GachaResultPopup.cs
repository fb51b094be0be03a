/*
 * A popup that shows the car won from a draw. SetPopupInfo reads a GachaResultPopupData, turns on
 * the blue or green particle object according to isBlue, shows the car icon and plays a ready
 * sound, then runs the base popup setup. FinishedTween plays a result sound and hides the popup
 * one second later.
 */
using UnityEngine;
using Spine.Unity;

public class GachaResultPopup : PopupUI
{
	#region Member Variable

	public GameObject m_particleObject = null;
    public GameObject m_particleObjectGreen = null;
	public UISprite m_carSprite = null;
    public SkeletonAnimation m_characterSpine = null;
	#endregion

	#region Override Function

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{
		var data = popupData as GachaResultPopupData;
		if (data != null && data.car != null)
		{
			if (m_particleObject)
            {
                m_particleObject.SetActive(data.isBlue);
            }
            if (m_particleObjectGreen)
            {
                m_particleObjectGreen.SetActive(!data.isBlue);
            }

            if (m_carSprite)
			{
				m_carSprite.cachedGameObject.SetActive(true);
			}

			// The atlas is set before the file name, so the sprite name refers to the car's own
			// atlas.
			MRUtil.SetCarSpriteAtlas(m_carSprite, data.car.Data.AtlasNum);
			Util.SetUISpriteFileName(m_carSprite, data.car.Data.IconFileName);

            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "gacha_ready");

        }

		// Runs even when the data is missing or of another type, so the base setup always happens.
		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}
    #endregion

    #region Member Function
    public void FinishedTween()
    {
        Invoke("HideUI", 1f);
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "gacha_result");        
    }
    #endregion

}

public class GachaResultPopupData : PopupData
{
	public Car car = null;
	public bool isBlue = true;
	public GachaResultPopupData(Car car, bool isBlue)
	{
		this.car = car;
        this.isBlue = isBlue;
    }
}
