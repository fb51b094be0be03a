/*
 * When a collider carrying a car enters this 2D trigger, the handler plays a finish sound, records
 * quest and achievement progress and, if a track is selected, pays gold and sometimes team badges.
 * Rewards start from the car and selected track values, then pass through team buff, skill,
 * battery, double-gold and standby multipliers before reaching Wealth and the finish effect UI.
 * The car's skill is handled on the same pass: an active skill counts down and may end here, while
 * an inactive one may roll to start or to add gold. Each finish also plays the next Spine effect
 * from a rotating pool and advances a counter that periodically shows a caster message.
 */
using UnityEngine;
using System;
using Spine.Unity;

public class WinningPost : RHMonoBehaviour
{
    /// <summary>
    /// Pool of Spine effects played in turn, one per finish, when effects are enabled.
    /// </summary>
    public SkeletonAnimation[] m_effectSpines;
    /// <summary>
    /// Index of the next Spine in the pool; it wraps back to 0 after the last one.
    /// </summary>
    private int m_effectIndex;
    /// <summary>
    /// Finishes counted since the last caster message; it is reset each time that message is shown.
    /// </summary>
    private int m_count;

    private void OnTriggerEnter2D(Collider2D other) {
        var carObject = other.GetComponent<CarObject>();
        var car = !carObject ? null : carObject.Car;
        // Colliders without a CarObject, or whose CarObject has no Car, are ignored, so nothing is
        // counted or paid for them.
        if (!carObject || (car == null)) {
			return;
        }

		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "line_finish", false);

        DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TrackFinishCar, 1, car.Data.id);
        DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.TrackFinish, 1, car.Data.id);

        if (DH_Singleton<TrackManager>.Instance.selectTrack != null) {
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TrackFinish, 1, DH_Singleton<TrackManager>.Instance.selectTrack.Data.id);

            // Both rates start at 1 and bonuses are added to them, not multiplied; for example, a
            // gold team buff of 0.5 plus a CloneTechnique rate of 0.5 gives a goldRate of 2.
            float badgeRate = 1;
            float goldRate = 1;

            if (car.isActiveTeamBuff && car.TeamBuff != null) {
                if (car.TeamBuff.TeamData.SkillType == SkillType.TeamIncreaseGold) {
                    goldRate += car.TeamBuff.Skill.Rate;
                }
                else if(car.TeamBuff.TeamData.SkillType == SkillType.TeamIncreaseTeamBadge) {
                    badgeRate += car.TeamBuff.Skill.Rate;
                }
            }

            var skill = car.Skill;
            if (skill != null) {
                if (car.isActiveSkill) {
                    var type = skill.SkillType;
                    switch (type) {
                        case SkillType.TransformationBall:
                            // When SkillCountDown reports the skill has run out, it is ended here;
                            // TransformationBall then rolls against IncreaseRate for a +3 gold
                            // rate strike, otherwise it shows only the ball effect.
                            if (car.SkillCountDown()) {
                                carObject.EndSkill(true);
                                if (UnityEngine.Random.value < skill.IncreaseRate) {
                                    goldRate += 3;
                                    MRUtil.ShowTrackEffect(TrackEffectType.StrikeEffect, cacheTransform.position);
                                }
                                else {
                                    MRUtil.ShowTrackEffect(TrackEffectType.BallEffect, cacheTransform.position);
                                }
                                MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, cacheTransform.position);
                            }
                            break;
                        case SkillType.CloneTechnique:
                            if (car.SkillCountDown()) {
                                carObject.EndSkill(true);
                                badgeRate += skill.IncreaseRate;
                                goldRate += skill.IncreaseRate;
								SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "skill_gold", false);
                            }
                            break;
                        case SkillType.Phoenix:
                        case SkillType.IncreaseGold:
                        case SkillType.Dash:
                        case SkillType.Warp:
                        case SkillType.Dragon:
                            if (car.SkillCountDown()) {
                                carObject.EndSkill(true);
                            }
                            break;
                    }
                }
                else if (skill.SkillType == SkillType.IdleState ||
                            skill.SkillType == SkillType.CloneTechnique ||
                            skill.SkillType == SkillType.TransformationBall ||
                            skill.SkillType == SkillType.Dragon) {
                    // These skill types are not applied on this finish; a successful CheckRate
                    // roll starts the skill so that it counts down on later finishes.
                    if (skill.CheckRate()) {
                        carObject.StartSkill();
                    }
                }
                else if (skill.SkillType == SkillType.IncreaseGold && skill.CheckRate()) {
                    goldRate += skill.IncreaseRate;
                    // Effects need skill data; the skill popup is shown only for non-enemy cars,
                    // while the track effects play for every car.
                    if (carObject.Car.Skill.Data) {
                        // 골드 증가 스킬 이펙트.
                        if (!carObject.Car.isEnemy) {
                            MRUtil.ShowSkillEffect(carObject.Car.Skill.Data);
                        }
                        MRUtil.ShowTrackEffect(TrackEffectType.CoinEffect, cacheTransform.position);
                        MRUtil.ShowTrackEffect(TrackEffectType.TemptationEffect, carObject);
                    }
                }
            }

            // 골드 획득.
            var gold = car.Gold + DH_Singleton<TrackManager>.Instance.selectTrack.GoldValue;

            // The battery buff is added as a flat amount before any rate is applied, so the rate
            // scales it too.
            var batteryBuff = DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.Battery);
            if (batteryBuff != null) {
                gold += (int)batteryBuff.Value;
            }

            // The rate is applied only above 1, and the result is floored.
            if (1 < goldRate) {
                gold = Mathf.FloorToInt(gold * goldRate);
            }

            if (DH_Singleton<MRUser>.Instance.isDoubleGoldBuff()) {
                gold *= 2;
            }

            // In standby mode the total is multiplied by the buff value and rounded up, after all
            // other bonuses.
            if(DH_Singleton<StandbyModeManager>.Instance.IsStandbyMode) {
                var buff = DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.StandbyModeRewardRateUp);
                gold = Mathf.CeilToInt(gold * (buff.Value));
            }

            Wealth.Instance.AddGold(gold);
            UI_Singleton<FinishEffectManager>.Instance.Show(WealthType.Gold, 0, gold, 0, cacheTransform.position, 0f);

            // 팀 뱃지 획득.
            if (UnityEngine.Random.value < DH_Singleton<TrackManager>.Instance.selectTrack.Data.BaseGainTeamBadgeRate) {

                // Badges go to the track's team, but an AllRandom track picks any team from
                // TeamTable instead.
                int teamID = DH_Singleton<TrackManager>.Instance.selectTrack.Data.TeamID;

                var teamBadge = DH_Singleton<TrackManager>.Instance.selectTrack.TeamBadgeValue;

                if(DH_Singleton<TrackManager>.Instance.selectTrack.Data.TrackBuffType == TrackBuffType.AllRandom) {
                    teamID = TeamTable.Datas[UnityEngine.Random.Range(0, TeamTable.Datas.Count)].id;
                }
                else if (car.Data.TeamID == DH_Singleton<TrackManager>.Instance.selectTrack.Data.TeamID) {
                    teamBadge = Mathf.FloorToInt(teamBadge * 1.2f);
                }

                if (1 < badgeRate) {
                    teamBadge = Mathf.FloorToInt(teamBadge * badgeRate);
                }

                if(DH_Singleton<StandbyModeManager>.Instance.IsStandbyMode) {
                    var buff = DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.StandbyModeRewardRateUp);
                    teamBadge = Mathf.CeilToInt(teamBadge * buff.Value);
                }

                Wealth.Instance.AddTeamBadge(teamID, teamBadge);
                UI_Singleton<FinishEffectManager>.Instance.Show(WealthType.TeamBadge, teamID, teamBadge, 0, cacheTransform.position, 0.1f);
            }
        }

        // 이펙트.
        if (DH_Singleton<MRUser>.Instance.EffectEnabled) {
            // The bounds check keeps an empty pool from being indexed; the index still advances
            // and wraps.
            if (m_effectIndex < m_effectSpines.Length) {
                var effSpine = m_effectSpines[m_effectIndex];
                effSpine.gameObject.SetActive(true);
                effSpine.Initialize(true);
                effSpine.state.SetAnimation(0, "animation", false);

                // The effect is spun to a random angle on z so that repeated finishes look
                // different.
                var euler = effSpine.transform.localRotation.eulerAngles;
                euler.z = UnityEngine.Random.value * 360;
                effSpine.transform.localRotation = Quaternion.Euler(euler);
            }
            m_effectIndex++;
            if (m_effectIndex >= m_effectSpines.Length) {
                m_effectIndex = 0;
            }
        }
		
		m_count++;
		// The message fires once the count exceeds the constant, that is on the finish after it is
		// reached.
		if (Config.CONST_CAST_TRACK_FINISH_COUNT < m_count) {
			UI_Singleton<CasterManager>.Instance.Show(CasterTiriggerType.TrackFinish100);
			m_count = 0;
		}
    }

    private DateTime m_preDateTime = DateTime.MinValue;
}
