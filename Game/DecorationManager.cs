/*
 * Starts a repeating timer that tries to launch the drone. While the double-gold buff is active,
 * it launches the drone only near the buff's end time.
 */
using UnityEngine;

public class DecorationManager : UI_Singleton<DecorationManager>
{
    [Header("Drone")]
    public DecorationObject m_droneObject;

    void Start()
    {
        InvokeRepeating("TickPlayDrone", Config.CONST_DRONE_INTERVAL_SEC, Config.CONST_DRONE_INTERVAL_SEC);
    }

    public void TickPlayDrone()
    {
        var user = MRUser.Instance;
        if (user.isDoubleGoldBuff())
        {
            Debug.Log("无人机到期时间:" + user.DoubleGoldBuffEndTime);
            Debug.Log("无人机现在时间:" + System.DateTime.Now);
            System.TimeSpan DoubleBuffEndTime = new System.TimeSpan(MRUser.Instance.DoubleGoldBuffEndTime.Ticks);
            System.TimeSpan CurrentTime = new System.TimeSpan(System.DateTime.Now.Ticks);
            // Duration makes the gap absolute, so the check passes within five minutes on either
            // side of the end time; for example, 3 minutes left gives x = 180, which is under 300,
            // so the drone plays.
            System.TimeSpan TimeDiff = CurrentTime.Subtract(DoubleBuffEndTime).Duration();


            int x = TimeDiff.Days * 24 * 60 * 60 + TimeDiff.Hours * 60 * 60 + TimeDiff.Minutes * 60 + TimeDiff.Seconds;
            Debug.Log("无人机时间差:" + x);
            if (x < 60 * 5)
            {
                PlayDrone();
            }
        }
        else
        {
            PlayDrone();
        }
    }

    public void PlayDrone() {
        // Skips the call while the drone is still flying.
        if(m_droneObject != null && m_droneObject.status == CommonStatus.Cache) {
            m_droneObject.Play();
        }
    }
}
