using UnityEngine;

/// <summary>
/// Base for popup parts refreshed by MSGCMD messages; the default handlers do nothing.
/// </summary>
public class UIParameterComponentBase:MonoBehaviour {
	/// <summary>
	/// 強制即時更新
	/// </summary>
	public virtual void MSGCMD_ImmediateUpdate(){}
	/// <summary>
	/// 平行移動系アニメーション開始
	/// </summary>
	public virtual void MSGCMD_StartMoveAnimation(){}
	/// <summary>
	/// 平行移動系アニメーション終了
	/// </summary>
	public virtual void MSGCMD_EndMoveAnimation(){}
}
