/*
 * Loads a character model for a menu and animates it with a per-frame state machine. SetMotion
 * chooses a menu motion: it sets the Animator's wait_type integer, shows a matching set of
 * face-part objects and stores a first step in m_updater. Update calls that step each frame, and
 * each step replaces itself with the next. CreateModel collects the Animator and face parts from
 * the loaded model and replays the stored motion, so SetMotion can be called before loading ends.
 * DestroyModel drops those references and the pending step.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuModelNyanko : MenuModel
{
	public enum MenuMotion
	{
		MenuWait = 0,

		Summon,
	}

	private enum ModelMotion
	{
		Wait = 0,

		Leave,

		Signature,
	}

	private enum FaceParts
	{
		OpenEyes = 0,

		CloseEyes,

		AngryEyes,

		OpenLip,

		CloseLip,

		Num,
	}

	/// <summary>
	/// Seconds spent idling in MenuWait before the Leave animation starts.
	/// </summary>
	private const float WaitModelLeaveTime = 5f;

	/// <summary>
	/// Child object names searched under the model, listed in FaceParts order because their index
	/// is the dictionary key.
	/// </summary>
	private readonly string[] FacePartsNames = 
	{
		"eyes_00",
		"eyes_01",
		"eyes_02",
		"lip_00",
		"lip_01",
	};

	private Animator m_animator;

	private Dictionary<int, GameObject> m_facePartsDic;

	private MenuMotion m_motion;

	private System.Action m_updater;

	private float m_delta;

	protected override void Update()
	{
		base.Update();

		if( m_updater != null )
		{
			m_updater();
		}
	}

	/// <summary>
	/// Null data loads nothing; otherwise the prefab named by the character's base data is loaded
	/// from GamePrefabs/CharaData.
	/// </summary>
	public void Setup(Network.Api.DataModel.MainCharacter charaData)
	{
		if( charaData == null )
		{
			return;
		}

		string assetName = RunGameDefine.GetNyankoAssetName(charaData.BaseData);
		string path = "GamePrefabs/CharaData/" + assetName;

		Load(path, assetName);
	}

	public void SetMotion(MenuMotion motion)
	{
		m_motion = motion;

		if( m_animator == null )
		{
			return;
		}

		if( m_facePartsDic == null )
		{
			return;
		}

		switch( motion )
		{
		case MenuMotion.MenuWait:
			SetModelMotion(ModelMotion.Wait);
			m_updater = UpdateMenuWaitStart;
			break;
		case MenuMotion.Summon:
			SetModelMotion(ModelMotion.Signature);
			m_updater = UpdateSummonSignatureStart;
			break;
		default:
			break;
		}
	}

	private void SetModelMotion(ModelMotion motion)
	{
		if( m_animator == null )
		{
			return;
		}

		if( m_facePartsDic == null )
		{
			return;
		}

		switch( motion )
		{
		case ModelMotion.Wait: 
			{
				m_animator.SetInteger("wait_type", (int)ModelMotion.Wait); 

				for( int index = 0; index < (int)FaceParts.Num; index++ )
				{
					// CreateModel adds a key for every FaceParts index, storing null for parts not
					// found, so this lookup succeeds and missing parts are skipped.
					GameObject obj = m_facePartsDic[index];
					if( obj != null )
					{
						obj.SetActive( index == (int)FaceParts.OpenEyes || index == (int)FaceParts.CloseLip );
					}
				}
			}
			break;
		case ModelMotion.Leave: 
			{
				m_animator.SetInteger("wait_type", (int)ModelMotion.Leave); 

				for( int index = 0; index < (int)FaceParts.Num; index++ )
				{
					GameObject obj = m_facePartsDic[index];
					if( obj != null )
					{
						obj.SetActive( index == (int)FaceParts.CloseEyes || index == (int)FaceParts.OpenLip );
					}
				}
			}
			break;
		case ModelMotion.Signature: 
			{
				m_animator.SetInteger( "wait_type", (int)ModelMotion.Signature ); 

				for( int index = 0; index < (int)FaceParts.Num; index++ )
				{
					GameObject obj = m_facePartsDic[index];
					if( obj != null )
					{
						obj.SetActive( index == (int)FaceParts.OpenEyes || index == (int)FaceParts.OpenLip );
					}
				}
			}
			break;
		default:
			break;
		}
	}

	private void UpdateMenuWaitStart()
	{
		m_delta = 0f;

		m_updater = UpdateMenuWaitWait;
	}

	private void UpdateMenuWaitWait()
	{
		if( m_animator == null )
		{
			return;
		}

		m_delta += Time.deltaTime;

		// At 60 frames per second about 300 frames pass before the 5 second total triggers Leave.
		if( WaitModelLeaveTime <= m_delta )
		{
			m_delta = 0f;

			SetModelMotion(ModelMotion.Leave);

			m_updater = UpdateMenuWaitLeave;
		}
	}

	private void UpdateMenuWaitLeave()
	{
		if( m_animator == null )
		{
			return;
		}

		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);

		// From 0.9 up to 1.0 of the clip's normalized time the model returns to Wait and the idle
		// timer restarts; above 1.0 this step does nothing.
		if( stateInfo.normalizedTime > 1.0f )
		{
		}
		else if( stateInfo.normalizedTime >= 0.9f )
		{
			m_delta = 0f;

			SetModelMotion(ModelMotion.Wait);

			m_updater = UpdateMenuWaitWait;
		}
	}

	private void UpdateSummonSignatureStart()
	{
		m_updater = UpdateSummonSignature;
	}

	private void UpdateSummonSignature()
	{
		if( m_animator == null )
		{
			return;
		}

		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);

		float delta = stateInfo.normalizedTime;
		// The signature clip plays until its normalized time reaches 1, then the model settles
		// into Wait and stays in UpdateSummonWait, which sets no further step.
		if( delta >= 1f )
		{
			m_delta = 0f;

			SetModelMotion(ModelMotion.Wait);

			m_updater = UpdateSummonWait;
		}
	}

	private void UpdateSummonWait()
	{
		if( m_animator == null )
		{
			return;
		}
	}

	protected override void CreateModel()
	{
		base.CreateModel();

		m_animator = m_objModel.GetComponent<Animator>();

		if( m_facePartsDic != null )
		{
			m_facePartsDic.Clear();
			m_facePartsDic = null;
		}

		m_facePartsDic = new Dictionary<int, GameObject>((int)FaceParts.Num);

		for( int index = 0; index < (int)FaceParts.Num; index++ )
		{
			Transform tra = m_objModel.transform.Find(FacePartsNames[index]);
			GameObject obj = null;
			if( tra != null )
			{
				obj = tra.gameObject;
			}

			m_facePartsDic.Add(index, obj);
		}

		SetMotion(m_motion);
	}

	protected override void DestroyModel()
	{
		m_animator = null;

		if( m_facePartsDic != null )
		{
			m_facePartsDic.Clear();
			m_facePartsDic = null;
		}

		m_delta = 0f;

		m_updater = null;

		base.DestroyModel();
	}
}
