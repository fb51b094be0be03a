/*
 * Runs the intro slideshow, then stores a completion flag in PlayerPrefs and loads the Title
 * scene. On start it localises labels, loads the language table, logs an analytics event and plays
 * the intro music if music is on. Each Next click slides the current layer from centre to left and
 * the next from right to centre. Clicks are ignored until the outgoing tween finishes. Skip
 * completes at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroUI : MonoBehaviour {
   bool validTouch = true;
   int m_index = 0;
   public TweenTransform[] m_layers;

   public Transform m_leftTrans;
   public Transform m_centerTrans;
   public Transform m_rightTrans;

   public GameObject m_skipObject;

   void complete () {
      PlayerPrefs.SetInt(Config.SAVE_INTRO_COMPLETE_KEY, 1);
      SceneManager.LoadScene("Title");
   }

   void Start() {
      var labelList = UnityProxy.FindComponents<UILabel>(gameObject);
      LanguageHelper.AddonLanguageExt(labelList);

      MRUser.Scene = Scene.Intro;

      LangPack.LoadLocalTable("Langs");
      if (DH_Singleton<AnalyticsManager>.Instance.isValid("intro_start")) {
          DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.One, "intro_start", null);
      }

      if (PlayerPrefsManager.IsOnMusic()) {
         SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, SoundManager.bgmSoundName.intro.ToString());
      }
   }

   public void onClickNext ()
   {
      // The click sound plays even when the click is ignored during a transition.
      SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "wheel_out", false);
      if (validTouch) {
         validTouch = false;
         m_index++;

         // With 4 layers, clicks one to three advance the slides, and the fourth makes m_index
         // equal 4 and completes the intro.
         if (m_index == m_layers.Length) {
            complete();
         } else {
            m_layers[m_index - 1].from = m_centerTrans;
            m_layers[m_index - 1].to = m_leftTrans;
            m_layers[m_index - 1].PlayForward();
            m_layers[m_index - 1].ResetToBeginning();
            // The handler reads m_index when the tween finishes; validTouch blocks clicks until
            // then, so the index still points at the new slide.
            m_layers[m_index - 1].AddOnFinished(() => {
               m_layers[m_index - 1].gameObject.SetActive(false);
               validTouch = true;


              if (m_index == 6) {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);
               } else if (m_index == 7) {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_1", false);
               } else if (m_index == 8) {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_start", false);
               }

            });

            m_layers[m_index].gameObject.SetActive(true);
            m_layers[m_index].from = m_rightTrans;
            m_layers[m_index].to = m_centerTrans;
            m_layers[m_index].PlayForward();
         }

         if (m_skipObject) {
            // The skip button hides on the last slide; with 4 layers it stays visible while
            // m_index is below 3.
            m_skipObject.SetActive(m_index < m_layers.Length - 1);
         }
      }
   }
   public void onClickSkip ()
   {
      complete();
   }
}
