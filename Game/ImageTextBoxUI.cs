/*
 * Sets the text, text colour and sprite name on an optional NGUI label and sprite; each setter
 * does nothing when its target is unassigned.
 */
using UnityEngine;

public class ImageTextBoxUI : MonoBehaviour {
   public UILabel m_label;
   public UISprite m_sprite;
   public GameObject CacheGameObject;

   public void setString(string s) {
      if (m_label) {
         m_label.text = s;
      }
   }

   public void setTextColor(Color color) {
      if (m_label) {
         m_label.color = color;
      }
   }

   public void setSpriteName(string s) {
      if (m_sprite) {
         m_sprite.spriteName = s;
      }
   }
}
