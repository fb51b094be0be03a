/*
 * Shows gold, diamond and gem balances from Wealth on NGUI labels, and opens the shop or FAQ
 * popups from its buttons. Start records the shown gold and diamond values as a baseline and
 * subscribes to Wealth's change events. A gold or diamond event only starts an animation. Update
 * then counts the label from the baseline toward the new balance, snaps to the exact value and
 * takes it as the next baseline. Gem changes are written straight away with no animation.
 */
using UnityEngine;

public class WealthUI : MonoBehaviour
{
    public UILabel m_goldValueLabel;
    public UILabel m_dialValueLabel;
	public UILabel m_gemValueLabel;

    [Header("Color")]
    public bool isGoldColorAnimation = false;
    public Color m_goldDefaultColor = Color.white;
    public Color m_goldAnimationColor = Color.black;
    /// <summary>
    /// True while Update is counting that label toward its target.
    /// </summary>
    private bool isPlayEffectGold = false;
    private bool isPlayEffectDiamond = false;

    /// <summary>
    /// Offset already counted up from the baseline during the current animation.
    /// </summary>
    private double m_incrementGold = 0;
    private double m_incrementDia = 0;
    private long m_preGold;
    private long m_preDiamond;

    void Start ()
    {
        m_preGold = Wealth.Instance.Gold;
        m_preDiamond = Wealth.Instance.Diamond;

        UpdateGoldLabel();
	    UpdateDiamondlLabel();
		UpdateGemLabel();
	}

    void OnEnable()
    {
        Wealth.Instance.ChangeGold += Instance_ChangeGold;
        Wealth.Instance.ChangeDiamond += Instance_ChangeDiamond;
		Wealth.Instance.ChangeGem += Instance_ChangeGem;
	}

    void OnDisable()
    {
        Wealth.Instance.ChangeGold -= Instance_ChangeGold;
        Wealth.Instance.ChangeDiamond -= Instance_ChangeDiamond;
		Wealth.Instance.ChangeGem -= Instance_ChangeGem;
	}
    void Instance_ChangeDiamond()
    {
        // If an animation is already running, the offset is kept, so the count carries on from
        // where it is toward the new target.
        if (Wealth.Instance.Diamond - m_preDiamond != 0)
        {
            if (!isPlayEffectDiamond)
                m_incrementDia = 0;
            isPlayEffectDiamond = true;
        }
    }

    void Instance_ChangeGold()
    {
        if (Wealth.Instance.Gold - m_preGold != 0)
        {
            // The condition reduces to isGoldColorAnimation being true. Gains show the animation
            // color and losses show the default color.
            if (null != m_goldValueLabel && false == false == isGoldColorAnimation)
                m_goldValueLabel.color = 0 >= Wealth.Instance.Gold - m_preGold ? m_goldDefaultColor : m_goldAnimationColor;

            if (!isPlayEffectGold)
                m_incrementGold = 0;
            isPlayEffectGold = true;
        }

    }

    void Instance_ChangeGem() 
    {
        UpdateGemLabel();
    }

    void Update()
    {
        if (isPlayEffectGold)
        {
            double dlvGold = Wealth.Instance.Gold - m_preGold;
            // Each frame adds 75% of the whole difference scaled by frame time, so any change
            // takes about 1.33 seconds. For example, going from 1,000 to 2,000 gold at 60 frames
            // per second adds 12.5 per frame and finishes after about 80 frames.
            m_incrementGold += dlvGold * 0.75f * Time.deltaTime;
            // The comparison flips with the sign of the difference, so both gains and losses stop
            // once the offset passes the target.
            if (0 < dlvGold ? dlvGold > m_incrementGold : dlvGold < m_incrementGold)
            {
                if (null != m_goldValueLabel)
                    m_goldValueLabel.text = string.Format("{0:#,##0}", m_preGold + m_incrementGold);
            }
            else
            {
                // Finishing snaps the label to the exact balance, so rounding in the counted
                // offset never stays on screen.
                isPlayEffectGold = false;
                m_incrementGold = 0;
                m_preGold = Wealth.Instance.Gold;

                if (null != m_goldValueLabel)
                {
                    m_goldValueLabel.text = string.Format("{0:#,##0}", Wealth.Instance.Gold);
                    m_goldValueLabel.cachedTransform.localScale = Vector3.one;
                    if (isGoldColorAnimation)
                        m_goldValueLabel.color = m_goldDefaultColor;
                }
            }
        }

        if (!isPlayEffectDiamond)
            return;

        float dlvDia = Wealth.Instance.Diamond - m_preDiamond;
        m_incrementDia += dlvDia * 0.75f * Time.deltaTime;
        if (0 < dlvDia ? dlvDia > m_incrementDia : dlvDia < m_incrementDia)
        {
            if (null != m_dialValueLabel)
                m_dialValueLabel.text = string.Format("{0:#,##0}", m_preDiamond + m_incrementDia);
        }
        else
        {
            isPlayEffectDiamond = false;
            m_incrementDia = 0;
            m_preDiamond = Wealth.Instance.Diamond;

            if (null != m_dialValueLabel)
            {
                m_dialValueLabel.text = string.Format("{0:#,##0}", Wealth.Instance.Diamond);
                m_dialValueLabel.cachedTransform.localScale = Vector3.one;
            }
        }
    }

	public void UpdateGoldLabel()
	{
		if (m_goldValueLabel != null)
        {
            m_goldValueLabel.text = string.Format("{0:#,##0}", Wealth.Instance.Gold);
        }
	}

	public void UpdateDiamondlLabel()
	{
		if (m_dialValueLabel != null)
        {
            m_dialValueLabel.text = string.Format("{0:#,##0}", Wealth.Instance.Diamond);
        }
	}

	public void UpdateGemLabel()
	{
		if(m_gemValueLabel != null) 
        {
            // Unlike gold and diamonds, gems are shown without thousands separators.
            m_gemValueLabel.text = string.Format("{0}", Wealth.Instance.Gem);
        }
	}

    public void onClickGoldPlus()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        var popupData = new ShopPopupData(ShopTabMenu.Other);
        MRUtil.ShowShopPopup(popupData);
    }

    public void onClickDiamondPlus()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

		var popupData = new ShopPopupData(ShopTabMenu.Other);
		MRUtil.ShowShopPopup(popupData);
    }

	public void onClickGemInfo()
	{
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

		var popup = new FaqDetailPopupData(FaqTable.GetData(FaqTable.FAQ_ID.GEM));

        PopupUI.ShowPopup(PopupType.FaqDetailPopup, popup);
    }

	public void onClickGemPlus()
	{
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

		var popupData = new ShopPopupData(ShopTabMenu.Gem);
		MRUtil.ShowShopPopup(popupData);
	}
}
