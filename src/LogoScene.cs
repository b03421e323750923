using UnityEngine;

/// <summary>
/// ロゴシーン.
/// </summary>
public class LogoScene : SceneBase
{
	//遷移シーン
	private string nextScene = "Title";
	//表示時間
	private float displayTime = 1.0f;
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		controller.game_flg = Controller.GAME_FLG.LOGO;
		controller.is_lock = false;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();
		// The countdown pauses while a fade runs and stops once the scene has ended, so
		// onChangeScene fires only once.
		if (!Fader.instance.IsFading () && !isEnd) {
			displayTime -= Time.deltaTime;
			if (displayTime <= 0.0f) {
				onChangeScene ();
			}
		}
	}
	/// <summary>
	/// Raises the change scene event.
	/// </summary>
	public void onChangeScene ()
	{
		controller.is_lock = true;
		requestChangeScene (nextScene, SCENE_CHANGE_DEFAULT_TIME);
	}
}
