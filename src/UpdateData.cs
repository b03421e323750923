using UnityEngine;
public class UpdateData
{
	public UpdateData()
	{
	}
	/// <summary>
	/// Time starts equal to DefaultTime, which keeps the full duration for resetting later.
	/// </summary>
	public UpdateData( float time, object tag = null )
	{
		DefaultTime = time;
		Time = DefaultTime;
		Tag = tag;
	}
	/// <summary>
	/// 入っている情報を判別するためのタグ.
	/// </summary>
	public object Tag { get; set; }
	/// <summary>
	/// 常に変化する入った時間.
	/// </summary>
	public float Time { get; set; }
	/// <summary>
	/// オブジェクトの最大時間保存用.
	/// </summary>
	public float DefaultTime { get; set; }
}
