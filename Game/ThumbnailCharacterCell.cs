/*
 * Shows one team member's portrait and, on click, opens that character's info popup if the player
 * owns them.
 */
using UnityEngine;

public class ThumbnailCharacterCell : RHMonoBehaviour {
	
	public UISprite m_iconSprite;

	int m_characterID;
	public void Show( int charID, bool view)
	{
		m_characterID = charID;
		
		// Owned characters use a per-id sprite, so id 7 gives "upgrade_team_cha_7"; others show
		// the shared off sprite. A hidden cell keeps its old sprite.
		if( view )
			Util.SetUISpriteFileName( m_iconSprite, DH_Singleton<CharacterManager>.Instance.isCharacter( charID ) ? string.Format( "upgrade_team_cha_{0}", charID ) : "upgrade_team_cha_off" );

		cacheGameObject.SetActive( view );
	}
	
	public void onClick()
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "btn_main" );

		// The click sound plays either way, but unowned characters, or ids with no table row, open
		// nothing.
		if( DH_Singleton<CharacterManager>.Instance.isCharacter( m_characterID ) )
		{	
			CharacterData characterData = CharacterTable.GetData( m_characterID );
			if( characterData )
			{
				CharacterInfoPopupData popupData = new CharacterInfoPopupData( characterData );
				PopupUI.ShowPopup( PopupType.CharacterInfoPopup, popupData );
			}
		}
	}
}
