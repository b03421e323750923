/*
 * Animates an NGUI progress bar between two fill values with iTween. Play clamps both ends to 0 to
 * 1, stops any tween already running on this object and starts a value tween whose updates are
 * written into the bar. Awake finds the bar on this object or its children when none is assigned,
 * and starts it empty.
 */
using UnityEngine;

public class ProgressGauge : MonoBehaviour
{
	[SerializeField]
	private UIProgressBar	m_uiProgress = null;

	void Awake()
	{
		// UIProgressBarを自動取得する
		if( m_uiProgress == null )
		{
			Debug.LogWarning( string.Empty );
			m_uiProgress = GetComponent< UIProgressBar >();
			if( m_uiProgress == null ){
				m_uiProgress = GetComponentInChildren< UIProgressBar >();
			}
		}
		if( m_uiProgress == null )
		{
			Debug.LogError( string.Empty );
		}
		m_uiProgress.value = 0;
	}

	void OnEnable()
	{
	}
	
	void OnDestroy()
	{
		iTween.Stop( gameObject );
	}

	public void Play( float begin, float end, float time )
	{
		// Example: Play(-0.2, 1.4, 1) tweens from 0 to 1 over one second.
		begin = begin < 0.0f ? 0.0f : begin;
		begin = 1.0f < begin ? 1.0f : begin;
		end   = end < 0.0f ? 0.0f : end;
		end   = 1.0f < end ? 1.0f : end;
		
		// 数値チェック
		if( float.IsNaN( end ) )
		{
			// NaN passes the clamps above, because every comparison with NaN is false, so end is
			// reset to 0 here.
			end = 0.0f;
		}
		
		// Stopping first keeps two tweens from writing to the bar at once.
		iTween.Stop( gameObject );
		iTween.ValueTo( 
			gameObject,
			iTween.Hash(
				"from", begin, 
				"to", end, 
				"time", time,
				"onupdate", "GaugeUpdate",
				"oncomplete", "GaugeFinished"
			)
		);
	}

	/// <summary>
	/// Starts from the bar's current fill, so a new Play continues from wherever an earlier tween
	/// left it.
	/// </summary>
	public void Play( float end, float time )
	{
		Play( m_uiProgress.value, end, time );
	}
	
	/// <summary>
	/// Named in the onupdate hash entry; iTween calls it by name with each interpolated value.
	/// </summary>
	void GaugeUpdate( float value )
	{
		m_uiProgress.value = value;
	}
	
	void GaugeFinished()
	{
	}
}
