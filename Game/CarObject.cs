/*
 * Moves and decorates one car sprite on a race track. Play binds a Car and a track, resets the
 * sprite and effects, and either starts path following through BezierFollow or only places the car
 * on a route. Callbacks set on BezierFollow feed back into this object: a track-section change
 * rolls or ends skills, a position change refreshes the trail, and goal-ins count laps toward
 * FinishLap. StartSkill and EndSkill switch Car.isBooster and the effect objects parented under
 * the car, and OnChangeSpeedUp derives trail visibility from that state. Hide puts the object back
 * into Cache status, stopping movement and removing effects so a later Play can reuse it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarObject : RHMonoBehaviour
{
	[SerializeField]
	private BezierFollow				m_bezierFollow				= null;

	[SerializeField]
	private TrailRenderer				m_trailRenderer				= null;

	public SpriteRenderer				m_sprite					= null;

	[HeaderAttribute("Slot")]
	public Transform					m_bottomTrans				= null;
	public Transform					m_centerTrans				= null;

	/// <summary>
	/// Keeps PlayBezierFollow from restarting a path already being followed; both play paths set
	/// it, and only Hide clears it.
	/// </summary>
	private bool						m_isPlayBezierFollow		= false;

	private Car							m_car						= null;

	public Car Car
	{
		get
		{
			return m_car;
		}
	}

	private TrackObject					m_trackObject				= null;
	
	[HideInInspector]
	public CommonStatus					Status						= CommonStatus.Cache;
	[HideInInspector]
	public bool							IsStart						{get; protected set;}
	[HideInInspector]
	public bool 						FinishLap 					{ get; protected set; }

	public Sprite						m_ballSprite				= null;
	/// <summary>
	/// The sprite passed to Play; EndSkill restores it after TransformationBall swaps in the ball
	/// sprite.
	/// </summary>
	private Sprite						m_preSprite					= null;

	/// <summary>
	/// Effects attached through SetBottomObject or SetCenterObject; each one removes itself from
	/// this list when hidden.
	/// </summary>
	private List<TrackEffectObject>		m_trackEffectObjects		= new List<TrackEffectObject>();

	/// <summary>
	/// Route index that WarpFinishLine and Dash pass to BezierFollow; set by PlayBezierFollow.
	/// </summary>
	private int							m_goalRouteIndex			= 0;
	private int							m_goalRouteNumber			= 0;
	public Action<int>					OnGoalinCallback			= null;
	/// <summary>
	/// Target goal-in count; FinishLap turns true once the reported count reaches it.
	/// </summary>
	private int							m_goalCount					= 0;

	public BezierFollow					BezierFollow
	{
		get
		{
			return m_bezierFollow;
		}
	}

	void Start()
	{
		if(m_trailRenderer)
		{
			m_trailRenderer.sortingLayerName	= "default";
			m_trailRenderer.sortingOrder		= 6;
		}

		if(m_bezierFollow)
		{
			// cornerResistance below 1.0 counts as a corner, and any other value as a straight.
			m_bezierFollow.OnChangeTrackSection	= (cornerResistance)=>
			{
				if(m_car)
				{
					Skill skill			= m_car.Skill;
					if(skill)
					{
						// While a skill is active, only the four speed skills count down per
						// section, and they end when SkillCountDown reports completion.
						if(m_car.isActiveSkill)
						{
							if((skill.SkillType == SkillType.SpeedUpCornering || skill.SkillType == SkillType.SpeedUpStraight || skill.SkillType == SkillType.BlueFlame || skill.SkillType == SkillType.ThunderStorm) && m_car.SkillCountDown())
							{
								EndSkill();
							}
						}
						else
						{
							// Corner skills (SpeedUpCornering, BlueFlame) or straight skills
							// (SpeedUpStraight, ThunderStorm) start only if the rate roll passes
							// on the matching section type. Dash starts on either kind.
							if(skill.CheckRate())
							{
								if(1.0f > cornerResistance)
								{
									if(skill.SkillType == SkillType.SpeedUpCornering)
									{
										StartSkill();
										
										MRUtil.ShowTrackEffect(TrackEffectType.MusicalNote, this);
									}
									else if(skill.SkillType == SkillType.BlueFlame)
									{
										StartSkill();
										
										MRUtil.ShowTrackEffect(TrackEffectType.BlueFlameEffect, this);
									}
								}
								else
								{
									if(skill.SkillType == SkillType.SpeedUpStraight)
									{
										StartSkill();
										
										MRUtil.ShowTrackEffect(TrackEffectType.CarFireBooster, this);
									}
									else if(skill.SkillType == SkillType.ThunderStorm)
									{
										StartSkill();
										
										MRUtil.ShowTrackEffect(TrackEffectType.ThunderStormEffect, this);
									}
								}

								if(skill.SkillType == SkillType.Dash)
								{
									StartSkill();
									
									MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, cacheTransform.position);
								}
							}
						}
					}
				}
			};
		}
	}

	public void SetSpriteColor(Color color)
	{
		if(m_sprite)
		{
			m_sprite.color	= color;
		}
	}
	
	public void PlayBezierFollow(TrackObject track, int goalCount, Action<int> onChangeRoute = null, int trackRoute = 0, int trackRouteIndex = 0)
	{
		m_goalCount				= goalCount;
		// A goalCount of 1 or less marks the car as already on its final lap.
		FinishLap				= 1 >= goalCount;
		m_goalRouteNumber		= trackRoute;
		m_goalRouteIndex		= trackRouteIndex;
		// When already following, the goal fields above are updated but the path is not restarted.
		if(m_bezierFollow && !m_isPlayBezierFollow)
		{
			m_bezierFollow.Play(track, m_car, 0.5f, trackRoute);
			m_bezierFollow.OnChangePosition		= ()=>
			{
				OnChangeSpeedUp();
			};
			m_isPlayBezierFollow				= true;
			
			// 목표량정보 초기화
			m_bezierFollow.SetGoalInAction((currentGoalcount)=>
			{
				// 목표량 갱신 액션 1
				if(OnGoalinCallback != null)
				{
					OnGoalinCallback(currentGoalcount);
				}
				
				// 마지막 목표량 처리
				if(0 >= m_goalCount - currentGoalcount && !FinishLap)
				{
					// With goalCount 3, this becomes true on the callback reporting 3; nothing
					// here sets it back to false.
					FinishLap = true;
				}
			}, trackRoute, 0.5f);
			
			m_bezierFollow.OnChangeRoute		= onChangeRoute;
			
			// Shows the elemental track-skill effects once following starts.
			CheckElementalSkill();
		}
	}
	
	public void StopBezierFollow()
	{
		if(m_bezierFollow)
		{
			m_bezierFollow.Stop();
		}
	}

	public void Play(TrackObject track, Car car, Sprite sp, bool isPlay = true, int routeNumber = 0)
	{
		// Effects from a previous use are hidden and dropped before the object is rebound.
		for(int i=0; i<m_trackEffectObjects.Count; i++)
		{
			m_trackEffectObjects[i].Hide(true);
		}
		m_trackEffectObjects.Clear();

		// The position is moved to (100,100,100) and the rotation reset before BezierFollow places
		// the car.
		cacheTransform.position       		= Vector3.one * 100f;
		cacheTransform.localRotation 		= Quaternion.Euler(Vector3.zero);
		Status								= CommonStatus.Play;
		m_car								= car;
		m_trackObject						= track;
		IsStart                 			= true;

		cacheGameObject.SetActive(true);

		if(sp && m_sprite)
		{
			m_sprite.sprite					= sp;
		}
		// Stored even when sp is null, and EndSkill restores this value later.
		m_preSprite							= sp;

		SetSpriteColor(Color.white);

		if(m_bezierFollow)
		{
			// With isPlay false, the car is only placed at 0.5 on the given route and does not
			// follow the path.
			if(isPlay)
			{
				m_bezierFollow.Play(track, m_car, 0.5f);
				m_bezierFollow.OnChangePosition		= ()=>
				{
					OnChangeSpeedUp();
				};
				m_isPlayBezierFollow				= true;
			}
			else
			{
				m_bezierFollow.Set(track, m_car);
				m_bezierFollow.SetPosition(routeNumber, 0.5f);
			}
		}

		if(car)
		{
			if(m_trailRenderer)
			{
				m_trailRenderer.startColor			= car.Data.TrailColor;

				Color trailEndColor					= car.Data.TrailColor;
				trailEndColor.a						= 0.0f;
				m_trailRenderer.endColor			= trailEndColor;

				// The trail starts enabled only in TimeAttackGame when the car data allows it;
				// OnChangeSpeedUp can enable it in other cases later.
				m_trailRenderer.enabled				= car.Data.TrailEnabled && MRUser.Scene == Scene.TimeAttackGame;
			}

			// 타임어택만 예외 처리 (스피드업 중 / 타운 패스)
			if(MRUser.Scene != Scene.TimeAttackGame)
			{
				CheckElementalSkill();
			}
		}
	}

	public void CheckElementalSkill()
	{
		// Player cars only: an Earth or Ice track paired with its matching skill shows the skill
		// and track effects without changing booster state. m_car must already be bound.
		if(!m_car.isEnemy && m_car.Skill && m_trackObject && m_trackObject.GetTrack())
		{
			if(m_trackObject.GetTrack().Data.Elemental == Elemental.Earth && m_car.Skill.SkillType == SkillType.SpeedUpEarthTrack)
			{
				MRUtil.ShowSkillEffect(m_car.Skill.Data);
				
				MRUtil.ShowTrackEffect(TrackEffectType.SmokeEffect, this);
			}
			else if(m_trackObject.GetTrack().Data.Elemental == Elemental.Ice && m_car.Skill.SkillType == SkillType.SpeedUpIceTrack)
			{
				MRUtil.ShowSkillEffect(m_car.Skill.Data);
				
				MRUtil.ShowTrackEffect(TrackEffectType.CarIce, this);
			}
		}
	}

	public void DidStart()
	{
		IsStart              				= false;
	}
	
	public void WarpFinishLine()
	{
		if(m_bezierFollow)
		{
			// Jumps to the finish of the stored route index and shows the warp effect at the car's
			// position.
			m_bezierFollow.WarpFinishLine(m_goalRouteIndex, ()=>
            {
                // 워프 효과
                MRUtil.ShowTrackEffect(TrackEffectType.WarpEffect, cacheTransform.position);
			});
		}
		
		// 트레일 초기화
		if(m_trailRenderer)
		{
			// Clears the trail so no streak is drawn across the jump.
			m_trailRenderer.Clear();
		}
	}
	
	public void Dash()
	{
		// Only dashes while the stored route is not finished.
		if(m_bezierFollow && !m_bezierFollow.isFinishRoute(m_goalRouteIndex))
		{
			m_bezierFollow.Dash(()=>
            {
                // 대쉬 효과
                MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, cacheTransform.position);
			});
			
			// 트레일 초기화
			if(m_trailRenderer)
			{
				m_trailRenderer.Clear();
			}
		}
	}

	public void TransformationBall()
	{
		if(m_sprite && m_ballSprite)
		{
			// Swaps in the ball sprite; EndSkill restores m_preSprite.
			m_sprite.sprite	= m_ballSprite;
		}
	}

	public void Hide()
	{
		Status                      		= CommonStatus.Cache;

		cacheGameObject.SetActive(false);

		// The flag is cleared so that the next PlayBezierFollow can start again. EndSkill(false)
		// removes every effect, including time-attack markers.
		m_isPlayBezierFollow				= false;
		StopBezierFollow();

		EndSkill(false);
	}

	public void SetBottomObject(TrackEffectObject obj)
	{
		if(m_bottomTrans && obj)
		{
			// Reparents the effect and zeroes its local transform so it moves with the car.
			// Assigning OnHide replaces any handler already on the object.
			obj.cacheTransform.parent       	= m_bottomTrans;
			obj.cacheTransform.localScale   	= Vector3.one;
			obj.cacheTransform.localPosition    = Vector3.zero;
			obj.cacheTransform.localRotation 	= Quaternion.Euler(Vector3.zero);

			m_trackEffectObjects.Add(obj);
			obj.OnHide		= (o)=>
			{
				m_trackEffectObjects.Remove(o);
			};
		}
	}

	public void SetCenterObject(TrackEffectObject obj)
	{
		if(m_centerTrans && obj)
		{
			obj.cacheTransform.parent       	= m_centerTrans;
			obj.cacheTransform.localScale   	= Vector3.one;
			obj.cacheTransform.localPosition    = Vector3.zero;
			obj.cacheTransform.localRotation 	= Quaternion.Euler(Vector3.zero);

			m_trackEffectObjects.Add(obj);
			obj.OnHide		= (o)=>
			{
				m_trackEffectObjects.Remove(o);
			};
		}
	}

	public void StartSkill()
	{
		// Runs only when ActiveSkill succeeds. Boost skills set isBooster, while Warp, Dash and
		// TransformationBall act at once, and the trail is then refreshed.
		if(m_car && m_car.Skill && m_car.ActiveSkill())
		{
			if(!m_car.isEnemy && m_car.Skill.Data)
			{
				MRUtil.ShowSkillEffect(m_car.Skill.Data);
			}

			switch(m_car.Skill.SkillType)
			{
				case SkillType.Phoenix:
					MRUtil.ShowTrackEffect(TrackEffectType.Phoenix, this);
					m_car.isBooster	= true;
					break;

				case SkillType.Dragon:
					MRUtil.ShowTrackEffect(TrackEffectType.DragonEffect, this);
					m_car.isBooster	= true;
					break;

				case SkillType.SpeedUpStraight:
				case SkillType.SpeedUpCornering:
				case SkillType.BlueFlame:
				case SkillType.ThunderStorm:
					m_car.isBooster	= true;
					break;

				case SkillType.Warp:
					MRUtil.ShowTrackEffect(TrackEffectType.WarpEffect, cacheTransform.position);
					WarpFinishLine();
					break;

				case SkillType.Dash:
					Dash();
					break;

				case SkillType.TransformationBall:
					TransformationBall();
					MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, cacheTransform.position);
					break;

				case SkillType.CloneTechnique:
					MRUtil.ShowTrackEffect(TrackEffectType.CloneTechnique, this);
					break;
			}

			OnChangeSpeedUp();
		}
	}

	public void EndSkill(bool ignore = true)
	{
		// Expects m_car to be bound, since isBooster is written without a check.
		m_car.isBooster	= false;

		OnChangeSpeedUp();

		if(m_sprite && m_sprite.sprite != m_preSprite)
		{
			m_sprite.sprite	= m_preSprite;
		}
			
		// With ignore set, TimeAttackMyCar markers are kept in a new list and other effects are
		// hidden; otherwise all effects are hidden.
		if(ignore)
		{
			List<TrackEffectObject> trackEffectObjects	= new List<TrackEffectObject>();
			for(int i=0; i<m_trackEffectObjects.Count; i++)
			{
				if(m_trackEffectObjects[i].Type != TrackEffectType.TimeAttackMyCar)
				{
					m_trackEffectObjects[i].Hide(true);
				}
				else
				{
					trackEffectObjects.Add(m_trackEffectObjects[i]);
				}
			}
			m_trackEffectObjects.Clear();
			m_trackEffectObjects	= trackEffectObjects;
		}
		else
		{
			for(int i=0; i<m_trackEffectObjects.Count; i++)
			{
				m_trackEffectObjects[i].Hide(true);
			}
			m_trackEffectObjects.Clear();
		}
	}

	private void OnChangeSpeedUp()
	{
		if(m_car && m_trailRenderer)
		{
			// The trail shows when the car data allows it and any of these holds: the user
			// speed-up, an active booster, or the TimeAttackGame or Pvp scene.
			m_trailRenderer.enabled	= (m_car.Data.TrailEnabled && (DH_Singleton<MRUser>.Instance.isSpeedUp() || m_car.isBooster || MRUser.Scene == Scene.TimeAttackGame || MRUser.Scene == Scene.Pvp));
		}
	}
}
