/*
 * Moves its object along the BezierRoutes of a TrackObject, route after route and round again
 * after the last, at the speed its Car gives for each route (a fraction of that route per second,
 * see Car.GetBezierRouteSpeed). A position is a route number and a parameter 0..1 on that route.
 * Entering a route fires OnChangeRoute with its number and OnChangeTrackSection with its
 * CornerResistance; every placement fires OnChangePosition. Mileage is the distance travelled since
 * Play. Each time the goal point given to SetGoalInAction is passed, the goal-in action gets the
 * number of goals since then. Dash and WarpFinishLine jump forward along the same path, so the
 * routes and goal they pass fire as in a normal run. A callback that stops, replaces or moves this
 * run ends the walk that fired it.
 */
using System;
using UnityEngine;

public class BezierFollow : RHMonoBehaviour
{
	public Action<float>	OnChangeTrackSection	= null;
	public Action			OnChangePosition		= null;
	public Action<int>		OnChangeRoute			= null;

	public float			Mileage					{ get; private set; }

	private TrackObject		m_track					= null;
	private Car				m_car					= null;
	private int				m_routeNumber			= 0;
	private float			m_param					= 0.0f;
	private bool			m_isPlay				= false;
	// Raised by every call that stops or moves the run, so a walk notices a callback did so.
	private int				m_version				= 0;

	private Action<int>		m_onGoalIn				= null;
	private int				m_goalRouteNumber		= 0;
	private float			m_goalParam				= 0.0f;
	private int				m_goalCount				= 0;

	public void Set(TrackObject track, Car car)
	{
		Stop();
		m_track		= track;
		m_car		= car;
	}

	public void Play(TrackObject track, Car car, float param, int routeNumber = 0)
	{
		Set(track, car);
		Mileage		= 0.0f;
		m_onGoalIn	= null;
		SetPosition(routeNumber, param);
		m_isPlay	= true;
	}

	public void Stop()
	{
		m_isPlay	= false;
		++m_version;
	}

	public void SetPosition(int routeNumber, float param)
	{
		++m_version;
		m_routeNumber	= routeNumber;
		m_param			= param;
		updatePosition();
	}

	public void SetGoalInAction(Action<int> onGoalIn, int routeNumber, float param)
	{
		m_onGoalIn			= onGoalIn;
		m_goalRouteNumber	= routeNumber;
		m_goalParam			= param;
		m_goalCount			= 0;
	}

	/// <summary>
	/// True while the object is on the route that holds the track's finish line number routeIndex.
	/// </summary>
	public bool isFinishRoute(int routeIndex)
	{
		return hasFinishLine(routeIndex) && m_track.GetFinishLineRouteNumber(routeIndex) == m_routeNumber;
	}

	/// <summary>
	/// Jumps forward to the track's finish line number routeIndex, passing the goal there.
	/// </summary>
	public void WarpFinishLine(int routeIndex, Action onWarp)
	{
		if (!hasFinishLine(routeIndex))
			return;

		if (jumpTo(m_track.GetFinishLineRouteNumber(routeIndex), m_track.GetFinishLineRouteParam(routeIndex)) && onWarp != null)
			onWarp();
	}

	/// <summary>
	/// Jumps forward to the start of the next route.
	/// </summary>
	public void Dash(Action onDash)
	{
		if (!m_track || 0 >= m_track.GetRouteCount())
			return;

		if (jumpTo((m_routeNumber + 1) % m_track.GetRouteCount(), 0.0f) && onDash != null)
			onDash();
	}

	private bool hasFinishLine(int routeIndex)
	{
		return m_track && 0 <= routeIndex && m_track.FinishLineIndexs != null && m_track.FinishLineIndexs.Length > routeIndex
			&& m_track.FinishLineParams != null && m_track.FinishLineParams.Length > routeIndex;
	}

	void Update()
	{
		if (!m_isPlay || !m_track || m_car == null)
			return;

		int version	= m_version;
		float time	= Time.deltaTime;
		int count	= m_track.GetRouteCount();
		// One pass per route entered; a pass more than the route count only happens when every
		// route has zero length.
		for (int i = 0; time > 0.0f && i <= count; ++i)
		{
			BezierRoute route = m_track.Get(m_routeNumber);
			if (!route)
				return;

			float speed = m_car.GetBezierRouteSpeed(route, m_track.GetTrack());
			if (!(speed > 0.0f))
				break;

			float to	= Mathf.Min(1.0f, m_param + speed * time);
			time		-= (to - m_param) / speed;
			if (!moveOn(to, version))
				return;
			if (1.0f > to)
				break;
			if (!enterNextRoute(version))
				return;
		}

		updatePosition();
	}

	/// <summary>
	/// Walks forward to the route and parameter, once round at most. False when a callback on the
	/// way stopped, replaced or moved the run.
	/// </summary>
	private bool jumpTo(int routeNumber, float param)
	{
		int version	= ++m_version;
		int count	= m_track.GetRouteCount();
		for (int i = 0; i <= count; ++i)
		{
			bool arrive = m_routeNumber == routeNumber && param >= m_param;
			if (!moveOn(arrive ? param : 1.0f, version))
				return false;
			if (arrive)
				break;
			if (!enterNextRoute(version))
				return false;
		}

		updatePosition();
		return true;
	}

	/// <summary>
	/// Moves on the current route up to the parameter, adding the distance to Mileage and passing
	/// the goal when it lies after the old parameter and not after the new one.
	/// </summary>
	private bool moveOn(float param, int version)
	{
		BezierRoute route = m_track.Get(m_routeNumber);
		if (route)
			Mileage += (param - m_param) * route.Distance;

		bool goal	= m_routeNumber == m_goalRouteNumber && m_param < m_goalParam && m_goalParam <= param;
		m_param		= param;
		if (!goal)
			return true;

		place();
		return goalIn(version);
	}

	private bool enterNextRoute(int version)
	{
		m_routeNumber	= (m_routeNumber + 1) % m_track.GetRouteCount();
		m_param			= 0.0f;
		place();

		// A goal at the very start of a route is passed on entering it.
		if (m_routeNumber == m_goalRouteNumber && 0.0f >= m_goalParam && !goalIn(version))
			return false;

		if (OnChangeRoute != null)
			OnChangeRoute(m_routeNumber);
		if (version != m_version)
			return false;

		BezierRoute route = m_track.Get(m_routeNumber);
		if (route && OnChangeTrackSection != null)
			OnChangeTrackSection(route.CornerResistance);
		return version == m_version;
	}

	private bool goalIn(int version)
	{
		++m_goalCount;
		if (m_onGoalIn != null)
			m_onGoalIn(m_goalCount);
		return version == m_version;
	}

	private void updatePosition()
	{
		place();

		if (OnChangePosition != null)
			OnChangePosition();
	}

	/// <summary>
	/// Places the object on the cubic curve of the current route, so callbacks see where it is.
	/// </summary>
	private void place()
	{
		BezierRoute route = m_track ? m_track.Get(m_routeNumber) : null;
		if (route)
		{
			float t = m_param;
			float u = 1.0f - t;
			cacheTransform.position = u * u * u * route.GetPosition(0) + 3.0f * u * u * t * route.GetPosition(1)
				+ 3.0f * u * t * t * route.GetPosition(2) + t * t * t * route.GetPosition(3);
		}
	}
}
