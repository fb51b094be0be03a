/*
 * Shows a floating reward effect after a delay, using a pool of effect objects. Show starts a
 * coroutine that waits, then takes the first pooled object in Cache status, or builds one from
 * m_effectItemObject under m_parent and adds it to m_objects, and hands it the reward data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinishEffectManager : UI_Singleton<FinishEffectManager>
{
	#region Member Variable

	public Transform m_parent;
	public GameObject m_effectItemObject;
	private List<FinishEffectObject> m_objects = new List<FinishEffectObject>();
	#endregion

	#region Public Function

	public void Show(WealthType type, int id, int v, int additional, Vector3 pt, float delay)
	{
		StartCoroutine(_show(type, id, v, additional, pt, delay));
	}

	private IEnumerator _show(WealthType type, int id, int v, int additional, Vector3 pt, float delay)
	{
		yield return new WaitForSeconds(delay);
		var effect = getFinishEffectObject();
		if (effect)
		{
			effect.Show(type, id, v, additional, pt);
		}
	}
	#endregion

	#region Private Function
	#endregion

	#region Finish Effect Function

	/// <summary>
	/// Objects still in Play are skipped, so effects that overlap each get their own instance.
	/// </summary>
	private FinishEffectObject getFinishEffectObject()
	{
		for (int i = 0; i < m_objects.Count; i++)
		{
			if (m_objects[i].status == CommonStatus.Cache)
				return m_objects[i];
		}
		return Util.CreateObject<FinishEffectObject>(m_parent, m_effectItemObject, m_objects);
	}

	#endregion
}
