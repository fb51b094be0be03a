/*
 * Base shop list cell that localizes its labels and shows a ShopData entry's icon, scaled by
 * IconScale, plus its name and description. Refresh and onClick do nothing here and are there to
 * be overridden by subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCell : MonoBehaviour
{
  #region member

  public UISprite m_iconSprite;
  public UILabel m_nameLabel;
  public UILabel m_descLabel;
  public dhUIButton m_button;

  protected ShopData m_data;

  #endregion

  #region func

  public virtual void Show( ShopData data )
  {
    List<UILabel> t_arrLabel = UnityProxy.FindComponents <UILabel>( gameObject );
    LanguageHelper.AddonLanguageExt( t_arrLabel );

    // The entry is kept in m_data so that subclasses can use it in Refresh and onClick.
    m_data = data;

    Util.SetUISpriteFileName( m_iconSprite, data.IconFileName, true );

    if( m_iconSprite )
      m_iconSprite.cachedTransform.localScale = Vector3.one * data.IconScale;

    if( m_nameLabel )
      m_nameLabel.text = data.name_eng;

    if( m_descLabel )
      m_descLabel.text = data.descript;
  }

  public virtual void Refresh()
  {
    
  }

	#endregion

	#region event
	public virtual void onClick()
	{
	}
  #endregion
}
