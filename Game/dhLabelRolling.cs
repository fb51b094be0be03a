/*
 * Animates numbers in an array of UILabels toward target values over about m_During seconds.
 * MoveToTime stores a slot's target and starts a coroutine for that slot. The coroutine reads the
 * start value from the label, steps it each frame and writes it through callback or as plain or
 * comma-grouped digits. At the end it writes the exact target.
 */
using UnityEngine;
using System.Collections;

public class dhLabelRolling : MonoBehaviour {
	public UILabel[] m_Label;
	public float m_During = 1.0f;
	public bool m_isComma = false;
	private long[] m_fValue;

	public delegate string Callback(int value);
	public Callback callback;
	
	void Awake() {
		int count = m_Label.Length;
		if (0 != count) {
			m_fValue = new long[count];
		}
	}
	
	public void InitValue(int _pos, long _value) {
		m_Label[_pos].text = _value.ToString();
	}
	
	public void MoveToTime(int _pos, long _value) {
		m_fValue[_pos] = _value;
		
		StartCoroutine("UpdateMoveToTime", _pos);
	}
	
	IEnumerator UpdateMoveToTime(int _pos) {
		float fEndValue = m_fValue[_pos];
		long lEndValue = m_fValue[_pos];
		
		// Text after a '/' and all commas are dropped, so "1,200/5000" starts at 1200. Text that
		// is not a number makes float.Parse throw FormatException.
		float fValue = float.Parse(m_Label[_pos].text.Split('/')[0].Replace(",", string.Empty));
		float fDistance = Abs(fValue - fEndValue);
		float fTime = m_During;
				
		while (true) {
			yield return null;
			
			// Each frame moves a share of the whole distance proportional to deltaTime, so the
			// value arrives after about m_During seconds at any frame rate.
			float increment = fDistance * (Time.deltaTime / m_During);
			fValue = GetMovedValue(fValue, fEndValue, increment);

			if (callback!=null)
			{
				m_Label[_pos].text = callback((int)fValue);	
			}
			else
			{
				m_Label[_pos].text = string.Format((m_isComma)?"{0:###,#0}":"{0}", (long)fValue);
			}

			// The loop exits on the first frame after fTime drops below zero.
			if (fTime < 0.0f) {
				break;
			}
			else {
				fTime -= Time.deltaTime;
			}
		}
		
		if (callback!=null)
		{
			m_Label[_pos].text = callback((int)lEndValue);	
		}
		else
		{
			m_Label[_pos].text = string.Format((m_isComma)?"{0:###,#0}":"{0}", lEndValue);
		}
	}
	
	float Abs(float _value) {
		return _value > 0 ? _value : -_value;
	}
	
	float GetMovedValue(float _start, float _end, float _distance) {
		float fReturn;
		
		if (_start == _end) {
			fReturn = _end;
		}
		else {
			float fAbsValue = Abs(_start - _end);
			if (fAbsValue < _distance) {
				fReturn = _end;
			}
			else {
				fReturn = _start < _end ? _start + _distance : _start - _distance;
			}
		}
		
		return fReturn;
	}

}
