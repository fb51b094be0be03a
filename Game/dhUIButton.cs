/*
 * A button view whose Enabled flag switches several optional parts together: background and icon
 * sprite names, collider, on and off objects, and description and value label colours. Each part
 * is touched only if assigned. SetValue and SetIconSpriteName re-run AlignTools after changing
 * content, and onClick passes this button to the OnClick action.
 */
using System;
using UnityEngine;

public class dhUIButton : MonoBehaviour {
	private Transform m_cacheTransform;
	public Transform cacheTransform{
		get{ if(!m_cacheTransform) m_cacheTransform = transform; return m_cacheTransform; }
		protected set{ m_cacheTransform = value; }
	}

	private GameObject m_cacheGameObject;
	public GameObject cacheGameObject{
		get{ if(!m_cacheGameObject) m_cacheGameObject = gameObject; return m_cacheGameObject; }
		protected set{ m_cacheGameObject = value; }
	}

	public UISprite m_bgSprite;
	public UISprite m_iconSprite;
	public UILabel m_valueLabel;
	public UnityEngine.Collider2D m_collider;
	public Color m_normalColor = Color.black;
	public Color m_lockColor = Color.black;
	public Color m_descNormalColor = Color.black;
	public Color m_descLockColor = Color.black;
	public string m_normalSpriteName;
	public string m_lockSpriteName;
	public string m_normalIconSpriteName;
	public string m_lockIconSpriteName;
	public AlignTools m_alignTools;
	public GameObject m_onObject;
	public GameObject m_offObject;
	public UILabel m_descLabel;


	/// <summary>
	/// When false, Enabled leaves the icon sprite name as it is.
	/// </summary>
	public bool EnabledIconSprite = true;
	/// <summary>
	/// When false, a disabled value label keeps m_normalColor instead of m_lockColor.
	/// </summary>
	[HideInInspector]
	public bool EnabledColor = true;
	bool m_enalbed = true;
	public bool Enabled {
		get{return m_enalbed;}
		// Every set reapplies all visuals, even when the value is unchanged. It also sets
		// ValueEnabled, overwriting any separate ValueEnabled change.
		set{
			if(m_bgSprite) {
				m_bgSprite.spriteName = value ? m_normalSpriteName : m_lockSpriteName;
			}
			if(m_iconSprite && EnabledIconSprite) {
				m_iconSprite.spriteName =  value ? m_normalIconSpriteName : m_lockIconSpriteName;
			}

			if(m_collider) {
				m_collider.enabled = value;
			}

			if(m_onObject) {
				m_onObject.SetActive(value);
			}

			if(m_offObject) {
				m_offObject.SetActive(!value);
			}

			if(m_descLabel) {
				m_descLabel.color =  value ? m_descNormalColor : m_descLockColor;
			}

			ValueEnabled = value;
			m_enalbed = value;

		}
	}

	bool m_valueEnalbed = true;
	public bool ValueEnabled {
		get{return m_valueEnalbed;}
		set{
			if(m_valueLabel) {
				m_valueLabel.color = value ? m_normalColor : (EnabledColor ? m_lockColor : m_normalColor);
			}

			m_valueEnalbed = value;
		}
	}

	/// <summary>
	/// Changes only the collider; Enabled and the visuals stay as they are.
	/// </summary>
	public void SetColliderEnabled(bool b) {
		if(m_collider) {
			m_collider.enabled = b;
		}
	}

	public void SetValue(string value) {
		if(m_valueLabel) {
			m_valueLabel.text = value;
		}

		if(m_alignTools)
		{
			m_alignTools.SetAllign();
		}
	}

	/// <summary>
	/// Unlike the ValueEnabled setter, this ignores EnabledColor and leaves ValueEnabled unchanged.
	/// </summary>
	public void SetValueColor(bool b) {
		if(m_valueLabel) {
			m_valueLabel.color = b ? m_normalColor :  m_lockColor ;
		}
	}



	public void SetIconSpriteName(string s) {
		// A null name leaves the icon and the alignment unchanged.
		if (s != null) {
			Util.SetUISpriteFileName (m_iconSprite, s);

			if(m_alignTools)
			{
				m_alignTools.SetAllign();
			}
		}
	}

	public void onClick() {
		if(OnClick != null) 
		{
			OnClick(this);
		}
	}

	[HideInInspector]
	public int Index { get; set; }

	public Action<dhUIButton> OnClick;
}
