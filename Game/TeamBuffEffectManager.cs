/*
 * Lets one team buff effect play at a time. Start hooks each effect object's OnHide to set the
 * manager back to Cache, and Show ignores requests while effects are off or another effect is
 * playing.
 */
using UnityEngine;

public class TeamBuffEffectManager : UI_Singleton<TeamBuffEffectManager>
{
    public TeamBuffEffectObject[] m_teamEffectObjects;
    public CommonStatus status = CommonStatus.Cache;

	// Use this for initialization
	void Start ()
    {
        for (int i=0; m_teamEffectObjects.Length > i; ++i)
        {
            m_teamEffectObjects[i].OnHide = (teO) =>
            {
                this.status = CommonStatus.Cache;
            };
        }
	}

    /// <summary>
    /// Only the first object with a matching ID is checked. If it is already playing, nothing
    /// happens; otherwise it plays along with the team's sound from TeamTable.
    /// </summary>
    public void Show(int teamID)
    {
        if (!MRUser.Instance.EffectEnabled || this.status != CommonStatus.Cache) return;

        for (int i=0; m_teamEffectObjects.Length>i; ++i)
        {
            if(teamID == m_teamEffectObjects[i].ID)
            {

                if(m_teamEffectObjects[i].status == CommonStatus.Cache)
                {
                    m_teamEffectObjects[i].Show();
                    this.status = CommonStatus.Play;

                    TeamData teamData = TeamTable.GetData(teamID);

                    if (teamData)
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, teamData.Sound, false);
                    }
                }

                break;
            }
        }
    }
}
