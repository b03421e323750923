using UnityEngine;

namespace Skill
{
	/// <summary>
	/// Every Skill_value1 seconds of running it grants its item skill for Skill_value2 seconds
	/// (kept as updateData.Tag). The time stands still while the run is paused or the item skill
	/// is already in effect. Subclasses limit the uses (Limit) or wait for the skill button
	/// (Button).
	/// </summary>
	public class TimeCount : TimeCountBase
	{
		/// <summary>発動回数</summary>
		protected int activateCount = 0;

		/// <summary>発動回数の上限 (-1 = unlimited)</summary>
		protected virtual int ActivateMax
		{
			get { return -1; }
		}

		/// <summary>True when the skill waits for the skill button once its time is up.</summary>
		protected virtual bool IsButton
		{
			get { return false; }
		}

		// ボタン待ち
		private bool isReady = false;
		private UIButton button;

		public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
		{
			base.SetSkill(manager, data);
			activateCount = 0;
			isReady = false;
			// A zero interval would fire every frame and divide by zero in the cool time gauge.
			if (updateData.DefaultTime <= 0f)
			{
				updateData.DefaultTime = 1f;
				updateData.Time = updateData.DefaultTime;
			}

			runGame.UI.SetSkillIcon(getSkillIconName(type), true);
			runGame.UI.SetSkillCoolTime(updateData.Time, updateData.DefaultTime, IsButton);

			if (IsButton)
			{
				GameObject skillRoot = GameObject.Find("Skill");
				Transform iconBase = (skillRoot != null) ? skillRoot.transform.FindChild("IconBase") : null;
				button = (iconBase != null) ? iconBase.GetComponent<UIButton>() : null;
				if (button != null)
				{
					EventDelegate.Add(button.onClick, OnClickSkillButton);
				}
			}
		}

		protected override void Update()
		{
			base.Update();
			if (skillManager == null || updateData == null || isReady)
			{
				return;
			}
			if (!skillManager.IsUpdate || checkEnebled(type))
			{
				return;
			}

			updateData.Time -= Time.deltaTime;
			if (updateData.Time < 0f)
			{
				updateData.Time = 0f;
			}
			runGame.UI.SetSkillCoolTime(updateData.Time, updateData.DefaultTime, IsButton);

			if (updateData.Time <= 0f)
			{
				if (IsButton)
				{
					isReady = true;
				}
				else
				{
					fire();
				}
			}
		}

		/// <summary>
		/// The skill button: fires the skill once its time is up.
		/// </summary>
		public void OnClickSkillButton()
		{
			if (!isReady || !this.gameObject.activeSelf)
			{
				return;
			}
			if (skillManager == null || !skillManager.IsUpdate || checkEnebled(type))
			{
				return;
			}
			isReady = false;
			runGame.UI.ResetSkillIcon();
			fire();
		}

		private void fire()
		{
			activateCount++;
			activate(System.Convert.ToDecimal(updateData.Tag));
			updateData.Time = updateData.DefaultTime;

			if (ActivateMax != -1 && activateCount >= ActivateMax)
			{
				if (button != null)
				{
					EventDelegate.Remove(button.onClick, OnClickSkillButton);
				}
				runGame.UI.SetSkillIcon(string.Empty, false);
				this.gameObject.SetActive(false);
				return;
			}
			runGame.UI.SetSkillCoolTime(updateData.Time, updateData.DefaultTime, IsButton);
		}
	}
}
