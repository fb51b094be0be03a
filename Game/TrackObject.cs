/*
 * Scene object for one track: it holds the bezier routes and finish-line points, sums the route
 * lengths in Init, finds its Track by ID on first use, and estimates a car's gold per second over
 * one full run of the routes.
 */
using UnityEngine;

public class TrackObject : RHMonoBehaviour
{
	public int ID;
	
	[Header("Point")]
	public int[] 	FinishLineIndexs;
	public float[] 	FinishLineParams;
	/// <summary>
	/// The index must be inside FinishLineIndexs; the parallel FinishLineParams array is read the
	/// same way.
	/// </summary>
	public int GetFinishLineRouteNumber(int index)
	{
		var fin = FinishLineIndexs[index];
		return fin;
    }
    
    public float GetFinishLineRouteParam(int index)
	{
		var fin = FinishLineParams[index];
		return fin;
    }

	[Header("Routes")]
	[SerializeField] private BezierRoute[] routes;

	float m_totalDistance = 0.0f;
	public float TotalDistance { get { return m_totalDistance; } }

	Track m_track;
	public Track GetTrack()
	{
		if(m_track == null)
			m_track = TrackManager.Instance.GetTrack(ID);
		return m_track;
	}

	/// <summary>
	/// TotalDistance stays 0 until this runs; each route's Init returns its length, and the lengths
	/// are summed.
	/// </summary>
	public void Init()
	{
		m_totalDistance = 0.0f;
		for (int i = 0; i < routes.Length; ++i)
		{
			m_totalDistance += routes[i].Init();
		}
		Debug.Log(m_totalDistance);
	}

	public void Show()
	{
		cacheGameObject.SetActive(true);
	}

	public void Hide()
	{
		cacheGameObject.SetActive(false);
	}

	public float GetTrackGoldPerSecWithCar(Car car)
	{
		float allTime = 0.0f;
		if(car)
		{
			for (int i = 0; i < routes.Length; i++)
			{
			    // Each route adds Distance × DistanceRate / speed; for example, two routes of 100
			    // at rate 1 and speed 50 give 4 seconds, so 40 finish gold gives 10 per second.
			    allTime += routes[i].Distance * (routes[i].DistanceRate / (car.GetBezierRouteSpeed(routes[i], GetTrack(), true)));
			}
			return car.GetTrackFinishGold() / allTime;
		}
		return -1.0f;
	}

	public BezierRoute Get(int index)
	{
		// An index past the end gives null instead of throwing.
		return (routes.Length>index) ? routes[index] : null;
	}

	public int GetRouteCount()
	{
		return routes.Length;
	}

	public StartingPointUI StartingPointUI;
	public bool IsNearDistanceStartingPoint(Camera ingameCamera, Vector3 pt)
	{
		if(ingameCamera && StartingPointUI)
		{
			Size2D s = new Size2D(160.0f, 420.0f);
			// The two screen positions are subtracted, then shifted by a quarter of the width and
			// half of the height before the 160 by 420 box tests them.
			Vector3 tPos = ingameCamera.WorldToScreenPoint(StartingPointUI.cacheTransform.position) - ingameCamera.WorldToScreenPoint(pt) + new Vector3(s.width * 0.25f, s.height * 0.5f);
			return s.Comprise(tPos);
		}
		return false;
	}

	public void SetStartingPointCount(int current, int free, int pay)
	{
		if(StartingPointUI)
		{
			StartingPointUI.Show(current, free, pay);
		}
	}
}
