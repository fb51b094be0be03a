/*
 * Wraps one CharacterData in a PopupData subclass for passing to a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoPopupData : PopupData
{
    public CharacterData characterData;

    public CharacterInfoPopupData (CharacterData data) 
    {
        // A null argument is stored unchecked.
        characterData = data;
    }
}
