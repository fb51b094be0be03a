/*
 * Shows the double-gold buff's countdown in MM:SS and hides the cell whenever the buff is not
 * active.
 */
using UnityEngine;

public class GoldBuffThumbnailCell : BuffThumbnailCell {

	public TimerUI m_timerUI;

	// Use this for initialization
	private void Start () {

		if(m_timerUI) {

			m_timerUI.setTextType( TimerUI.TextType.MMSS);
			// When the countdown ends, listeners get OnChangeDoubleGoldBuff and the track's gold
			// per second is recomputed.
			m_timerUI.setFinishedCallback( () => {
				UIRoot.Broadcast("OnChangeDoubleGoldBuff");
				UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
			});

		}
	}

	override public void Show() {
		base.Show();
		Refresh();
	}

	/// <summary>
	/// Stops and resets the timer first, so a repeated Show restarts it from the current end time.
	/// </summary>
	public void Refresh() {

		if(m_timerUI) {
			m_timerUI.stopTimer();
			m_timerUI.Reset();
			if(DH_Singleton<MRUser>.Instance.isDoubleGoldBuff()) {
				m_timerUI.startTimer( DH_Singleton<MRUser>.Instance.DoubleGoldBuffEndTime);
			}else {
				Hide();
			}
		}
	}
}
