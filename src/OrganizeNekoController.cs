/*
 * Provides the same fade-in submenu toggle as the main menu for its own buttons. A tap resolves a
 * child panel from the button name, fades it in over ten frames and shows a Lock child, and a
 * second tap or a call to closeSubmenu hides it. Unlike MenuController, the toggle has no lock
 * check and closeSubmenu is public.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Data;

public class OrganizeNekoController : GameBase
{
    public Action<Controller.GAME_FLG> OnMenuTap = (a) => { };

	private Coroutine fadeCoroutine = null;
	private UIPanel submenuPanel = null;
	private GameObject lockObject;

	protected override void Awake()
	{
		base.Awake();

		lockObject = transform.FindChild("Lock").gameObject;
		lockObject.SetActive(false);
	}

	private void OnOpenSubmenu()
	{
		// クリックされたボタンを取り出す
		Transform buttonTrans = UIButton.current.transform;

		// スマートフォンメニュー内のテクスチャ名より、開くサブメニューのUIPanel名を決める
		string imageName = buttonTrans.name;
		// For a button named x_item the panel looked up is itemMenu; the name needs at least one
		// underscore.
		string[] tmpArray = imageName.Split('_');
		string panelName = tmpArray[1] + "Menu";
		UIPanel tmpPanel = buttonTrans.FindChild(panelName).GetComponent<UIPanel>();

		// タップされたパネルがサブメニューと異なるか
		if (tmpPanel != submenuPanel)
		{
			// フェードイン処理中だった場合はキャンセル
			if (fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
			}

			// 開いているサブメニューを閉じる
			closeSubmenu();

			// リストを表示する
			submenuPanel = tmpPanel;
			fadeCoroutine = StartCoroutine(FadeInSubmenu(submenuPanel));
			lockObject.SetActive(true);
		}
		else
		{
			// フェードイン処理中だった場合はキャンセル
			if (fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
			}

			// すでに開いている場合は閉じて終了
			closeSubmenu();
		}
	}

	private IEnumerator FadeInSubmenu(UIPanel panel)
	{
		// 10フレームで表示
		int step = 10;
		for (int i = 0; i < step; ++i)
		{
			float alpha = i;

			panel.alpha = alpha / step;

			yield return null;
		}

		panel.alpha = 1;
		fadeCoroutine = null;
	}

	public void closeSubmenu()
	{
		if (submenuPanel != null)
		{
			submenuPanel.alpha = 0;
			submenuPanel = null;
			lockObject.SetActive(false);
		}
	}
}
