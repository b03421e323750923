/*
 * Names of the message-command methods, matching the virtual methods of UIParameterComponentBase
 * that receivers override.
 */
using UnityEngine;

public class MSGCMD {

	public static readonly string IMMEDIATEUPDATE	= "MSGCMD_ImmediateUpdate"; //最新情報に再更新
	public static readonly string STARTMOVEANIM		= "MSGCMD_StartMoveAnimation"; //平行移動系のアニメ開始
	public static readonly string ENDMOVEANIM		= "MSGCMD_EndMoveAnimation"; //平行移動系のアニメ終了
}
