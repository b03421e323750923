using UnityEngine;

public class OpeningMovieScene : SceneBase
{
	private string nextScene = "Title";
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		// Goes straight on to Title from Start, with input locked during the transition.
		controller.game_flg = Controller.GAME_FLG.OPENING_MOVIE;
		onChangeScene();
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	public void onChangeScene()
	{
		controller.is_lock = true;
		requestChangeScene(nextScene, SCENE_CHANGE_DEFAULT_TIME);
	}
}
