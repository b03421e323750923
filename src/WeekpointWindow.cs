/*
 * Shows a stage's enemies in a row, with a mark per enemy for each of the main and help elements
 * telling whether it matches that enemy's weak element, plus a selection cursor. A SetParameter
 * overload stores the enemy data from master data or from an enemy list; SetDisplayItem must
 * follow to instantiate the items and place the marks; SetEnemyView then highlights, greys or
 * isolates entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network.Api.DataModel;
using UnityEngine;

public class WeekpointWindow : MonoBehaviour
{
	/// <summary>
	/// Destroy is deferred to the end of the frame, so setParameter still runs below, storing null.
	/// </summary>
	public void SetParameter(int stageId, int gradeId, NKBDefine.ElementType mainNyankoElement, NKBDefine.ElementType helpNyankoElement, float posY)
	{
		List<Data.StageEnemyData> stageEnemyDatass = SingletonBase<Data.MasterData>.Instance.GetStageEnemyDatass(stageId, gradeId);
		if (stageEnemyDatass == null)
		{
			global::UnityEngine.Object.Destroy(base.gameObject);
		}
		this.setParameter(stageEnemyDatass, mainNyankoElement, helpNyankoElement, posY);
	}

	/// <summary>
	/// Only enemy_id and level are copied, which is all the item parts and the mark lookup read.
	/// </summary>
	public void SetParameter(Network.Api.DataModel.Enemy[] enemyList, NKBDefine.ElementType mainNyankoElement, NKBDefine.ElementType helpNyankoElement, float posY)
	{
		List<Data.StageEnemyData> list = new List<Data.StageEnemyData>();
		foreach (Network.Api.DataModel.Enemy enemy in enemyList)
		{
			Data.StageEnemyData stageEnemyData = new Data.StageEnemyData();
			stageEnemyData.enemy_id = enemy.enemy_id;
			stageEnemyData.level = enemy.level;
			list.Add(stageEnemyData);
		}
		this.setParameter(list, mainNyankoElement, helpNyankoElement, posY);
	}

	/// <summary>
	/// Stores data and element ids only; the enemy objects are created later by SetDisplayItem.
	/// </summary>
	private void setParameter(List<Data.StageEnemyData> enemyList, NKBDefine.ElementType mainNyankoElement, NKBDefine.ElementType helpNyankoElement, float posY)
	{
		this.enemyDataList = enemyList;
		this.enemyObjectList = new List<GameObject>();
		this.mainNyankoElementId = (int)mainNyankoElement;
		this.helpNyankoElementId = (int)helpNyankoElement;
		UISprite component = base.transform.FindChild("bakeneko/jibun/zokusei").GetComponent<UISprite>();
		UIUtil.SetElement(ref component, this.mainNyankoElementId);
		component = base.transform.FindChild("bakeneko/suke/zokusei").GetComponent<UISprite>();
		UIUtil.SetElement(ref component, this.helpNyankoElementId);
		base.transform.localPosition = Vector3.up * posY;
	}

	/// <summary>
	/// Resets every item, then applies the state by index. Select whitens the selectId item, greys
	/// the rest and puts the cursor at x = -30 + 90 * index, so index 2 gives 150. LeftOne moves
	/// every item to x = -90 and hides all but selectId.
	/// </summary>
	public void SetEnemyView(int selectId, WeekpointWindow.ViewState state)
	{
		this.resetEnemyView();
		MonoBehaviour monoBehaviour = Controller.getInstance();
		int num = 0;
		foreach (GameObject gameObject in this.enemyObjectList)
		{
			switch (state)
			{
			case WeekpointWindow.ViewState.AllWhite:
				break;
			case WeekpointWindow.ViewState.Select:
			{
				Icon.Icon component = gameObject.transform.FindChild("i_karisozai").GetComponent<Icon.Icon>();
				if (num == selectId)
				{
					monoBehaviour.StartCoroutine(this.changeColorCoroutine(component, Color.white));
					this.cursorObject.SetActive(true);
					Vector3 localPosition = this.cursorObject.transform.localPosition;
					localPosition.x = (float)(-30 + 90 * num);
					this.cursorObject.transform.localPosition = localPosition;
				}
				else
				{
					monoBehaviour.StartCoroutine(this.changeColorCoroutine(component, Color.gray));
				}
				break;
			}
			case WeekpointWindow.ViewState.LeftOne:
				gameObject.SetActive(num == selectId);
				gameObject.transform.localPosition = Vector3.left * 90f;
				break;
			}
			num++;
		}
	}

	/// <summary>
	/// Waits frame by frame until the icon's sprite exists, so a colour requested earlier is still
	/// applied.
	/// </summary>
	private IEnumerator changeColorCoroutine(Icon.Icon icon, Color color)
	{
		while (icon.IconSprite == null)
		{
			yield return null;
		}
		icon.IconSprite.color = color;
		yield break;
	}

	/// <summary>
	/// Lays items out at x = (index - 1) * 90, so the first three sit at -90, 0 and 90; only icons
	/// whose sprite exists are reset to white. Needs cursorObject, which SetDisplayItem finds.
	/// </summary>
	private void resetEnemyView()
	{
		int num = 0;
		foreach (GameObject gameObject in this.enemyObjectList)
		{
			gameObject.SetActive(true);
			gameObject.transform.localPosition = Vector3.right * (float)((num - 1) * 90);
			Icon.Icon component = gameObject.transform.FindChild("i_karisozai").GetComponent<Icon.Icon>();
			if (component.IconSprite != null)
			{
				component.IconSprite.color = Color.white;
			}
			num++;
		}
		this.cursorObject.SetActive(false);
	}

	/// <summary>
	/// Clears the list, then per enemy instantiates objEnemyItem under objEnemyWindow at 0.7 scale,
	/// gives its root the enemy data, copies this window's layer and hides the item's weak-point,
	/// element, name and level children.
	/// </summary>
	public void SetDisplayItem()
	{
		int num = 1;
		this.enemyObjectList.Clear();
		foreach (Data.StageEnemyData stageEnemyData in this.enemyDataList)
		{
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this.objEnemyItem);
			this.enemyObjectList.Add(gameObject);
			gameObject.transform.parent = this.objEnemyWindow.transform;
			gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			PartsRootStageEnemyInfoItem component = gameObject.GetComponent<PartsRootStageEnemyInfoItem>();
			if (component != null)
			{
				component.EnemyData = stageEnemyData;
			}
			UIUtil.SetLayerRecursively(gameObject, base.transform.gameObject.layer);
			gameObject.transform.FindChild("text_weakpoint").gameObject.SetActive(false);
			gameObject.transform.FindChild("zokusei_green").gameObject.SetActive(false);
			gameObject.transform.FindChild("text_bakeneko_name").gameObject.SetActive(false);
			gameObject.transform.FindChild("text_bakenko_lv").gameObject.SetActive(false);
			Data.BossData bossData = SingletonBase<Data.MasterData>.Instance.GetBossData(stageEnemyData.enemy_id);
			// Marks m1, m2 and so on pair with enemies by list order from 1; each gets the sprite
			// for its element and moves under objEnemyWindow.
			UISprite component2 = base.transform.FindChild("bakeneko/jibun/m" + num.ToString()).GetComponent<UISprite>();
			component2.spriteName = this.getMarkSpriteName((int)bossData.weak_element, this.mainNyankoElementId);
			component2.MakePixelPerfect();
			component2.transform.parent = this.objEnemyWindow.transform;
			component2 = base.transform.FindChild("bakeneko/suke/m" + num.ToString()).GetComponent<UISprite>();
			component2.spriteName = this.getMarkSpriteName((int)bossData.weak_element, this.helpNyankoElementId);
			component2.MakePixelPerfect();
			component2.transform.parent = this.objEnemyWindow.transform;
			num++;
		}
		if (this.cursorObject == null)
		{
			this.cursorObject = base.transform.FindChild("cursor").gameObject;
		}
		this.resetEnemyView();
	}

	/// <summary>
	/// Returns font_maru only when element equals the one id paired with the boss's weak element,
	/// otherwise font_hi, including for weak elements outside the four cases: Fire with 2 gives
	/// font_maru, with 4 gives font_hi.
	/// </summary>
	private string getMarkSpriteName(int boss_element, int element)
	{
		string result = string.Empty;
		switch ((NKBDefine.ElementType)boss_element)
		{
		case NKBDefine.ElementType.Fire:
			if (element == 2)
			{
				result = "font_maru";
			}
			else
			{
				result = "font_hi";
			}
			break;
		case NKBDefine.ElementType.Water:
			if (element == 4)
			{
				result = "font_maru";
			}
			else
			{
				result = "font_hi";
			}
			break;
		case NKBDefine.ElementType.Thunder:
			if (element == 8)
			{
				result = "font_maru";
			}
			else
			{
				result = "font_hi";
			}
			break;
		case NKBDefine.ElementType.Tree:
			if (element == 1)
			{
				result = "font_maru";
			}
			else
			{
				result = "font_hi";
			}
			break;
		default:
			result = "font_hi";
			break;
		}
		return result;
	}

	[SerializeField]
	private GameObject objEnemyWindow;

	[SerializeField]
	private GameObject objEnemyItem;

	private List<Data.StageEnemyData> enemyDataList;

	/// <summary>
	/// Same order as enemyDataList; the index serves as selectId in SetEnemyView.
	/// </summary>
	private List<GameObject> enemyObjectList;

	private int mainNyankoElementId;

	private int helpNyankoElementId;

	private GameObject cursorObject;

	public enum ViewState
	{
		AllWhite,
		Select,
		LeftOne
	}
}
