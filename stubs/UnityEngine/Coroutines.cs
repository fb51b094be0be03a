// Stands in for Unity's coroutine handle and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_frame;
		internal bool m_done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	// Resources.UnloadUnusedAssets finishes at once; a coroutine yielding it goes on next frame
	public class AsyncOperation
	{
		internal AsyncOperation() { }
	}
}
