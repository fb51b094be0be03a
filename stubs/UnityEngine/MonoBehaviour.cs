// Stands in for UnityEngine.MonoBehaviour: coroutines and Invoke by method name (messages are sent by StandIn).
using System.Collections;

namespace UnityEngine
{
	public abstract class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = StandIn.CallFor(this, methodName, value) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StandIn.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { StandIn.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { StandIn.StopCoroutines(this, c => c == routine); }
		// as Unity: stops only the coroutines started by that name
		public void StopCoroutine(string methodName) { StandIn.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopAllCoroutines() { StandIn.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			StandIn.s_invokes.Add(new StandIn.Invocation { m_owner = this, m_name = methodName, m_at = Time.time + time, m_rate = repeatRate });
		}

		public void CancelInvoke() { StandIn.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { StandIn.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return StandIn.s_invokes.Exists(i => !i.m_cancelled && ReferenceEquals(i.m_owner, this) && i.m_name == methodName); }
	}
}
