/*
 * Shows a movement guide animation when the player enters an area and fades it out again at once,
 * reporting the area type when the fade ends. StartMoveGuide plays a clip chosen by the control
 * type, then starts a fade coroutine in the same call; the coroutine later resets the animator and
 * fires CallbackGuideFinish. The last area type is kept between calls, so entering a Normal area
 * again does not replay the guide.
 */
using UnityEngine;
using System.Collections;
using Data;

public class MoveGuideController : MonoBehaviour {

	private Animator						MoveGuideAnimator;
	private AreaData.Type					areaType;
	/// <summary>
	/// Stays false until the first StartMoveGuide call, so the very first Normal area always shows
	/// the guide.
	/// </summary>
	private bool							isAreaCheck = false;

	public System.Action<AreaData.Type> CallbackGuideFinish = (type) => {

	};

	private void Awake(){
		MoveGuideAnimator = gameObject.GetComponent<Animator>();
	}

	/**
	 * ガイドアニメーション開始
	 */ 
	public void StartMoveGuide( PlayerTouchController.ControllType controllType, AreaData.Type type ){
		// Only Normal is filtered: it is skipped when the previous area was also Normal, while
		// EnemyLine, Fever and Boss always replay.
		switch( type ){
		case AreaData.Type.Normal:
			if( isAreaCheck ){
				if( areaType == AreaData.Type.Normal ){
					return;
				}
			}
			break;
		case AreaData.Type.EnemyLine:
		case AreaData.Type.Fever:
		case AreaData.Type.Boss:
			break;
		}

		areaType = type;
		isAreaCheck = true;

		// 表示
		showMoveGuide( controllType );

		// 非表示
		hideMoveGuide();
	}

	/** 
	 * 移動ガイドアニメーション再生
	 */ 
	private void showMoveGuide( PlayerTouchController.ControllType controllType ){

		if( MoveGuideAnimator != null ){
			UIPanel panel = MoveGuideAnimator.GetComponent<UIPanel>();

			switch( controllType ){
			case PlayerTouchController.ControllType.Flick:
				panel.alpha = 1f;
				MoveGuideAnimator.Play("guid00");
				break;

			case PlayerTouchController.ControllType.Liner:
				panel.alpha = 1f;
				MoveGuideAnimator.Play("guid03");
				break;
			}
		}
	}

	/**
	 * 移動ガイドアニメーション非表示
	 */ 
	private void hideMoveGuide(){
		if( MoveGuideAnimator != null ){
			StartCoroutine( fadeoutMoveGuide() );
		}
	}

	private IEnumerator fadeoutMoveGuide(){

		// Alpha starts at 5 and drops by 2 per second, so the loop takes about 2.5 s and the panel
		// only dims below full opacity in the last half second.
		float timer = 5f;
		UIPanel panel = MoveGuideAnimator.GetComponent<UIPanel>();

		while( timer > 0f ){
			panel.alpha = timer;
			timer -= Time.deltaTime*2f;
			yield return new WaitForEndOfFrame();
		}

		MoveGuideAnimator.Play("Idle");

		// 非表示後のコールバック
		if( CallbackGuideFinish != null ){
			// Reports areaType as it stands when the fade ends, not when it started.
			CallbackGuideFinish.Invoke( areaType );
		}
	}
}
