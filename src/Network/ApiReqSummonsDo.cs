/*
 * Runs a summon recipe on the server, mirrors the outcome in shared user data and builds one
 * SummonsDoResult per summon for display. DoSuccess first subtracts recipe materials scaled by
 * RepeatNum and spends one use of the recipe boost. It then walks summons_result: an already-owned
 * cat or bird replaces its owned entry in place, and cheat items and money are added to the stored
 * counts. For a merged cat, SummonsDoResult keeps copies from before and after the merge.
 */
using Data;
using System.Collections.Generic;
using Network.Api.DataModel;
using Buff;
using Network.Api.Response;

namespace Network
{
	/// <summary>
	/// 召喚履行結果クラス
	/// </summary>
	public class SummonsDoResult
	{
		/// <summary>
		/// 召喚結果
		/// </summary>
		public int SummonsResult;

		/// <summary>
		/// 召喚されたネコのデータ（重複時は合成後のデータ）
		/// </summary>
		public MainCharacter MainCharacter;

		/// <summary>
		/// 重複時の合成前のネコのデータ
		/// </summary>
		public MainCharacter MainCharacterLast;

		/// <summary>
		/// ねこ究極スキルUPフラグ
		/// </summary>
		public bool IsNyankoSkillUp;

		/// <summary>
		/// 召喚されたトリのデータ
		/// </summary>
		public SupportCharacter SupportCharacter;

		/// <summary>
		/// とり究極スキルUPフラグ
		/// </summary>
		public bool IsToriSkillUp;

		/// <summary>
		/// 装備
		/// </summary>
		public Equipment Equipment;

		/// <summary>
		/// 装備がMAXかどうか
		/// </summary>
		public bool IsEquipmentMax;

		/// <summary>
		/// 時間かせぎアイテムの付与
		/// </summary>
		public CheatItem CheatItem;

		/// <summary>
		/// 召喚時に付与されたお小遣い
		/// </summary>
		public int Money;

		/// <summary>
		/// ……ソウル
		/// </summary>
		public int Soul;

		/// <summary>
		/// Copied straight from the response entry's isNew; nothing here derives it.
		/// </summary>
		public bool isNew;

		/// <summary>
		/// Filled only when the summoned cat or bird was already owned.
		/// </summary>
		public List<Network.Api.DataModel.Reward> OverlapDatas = new List<Network.Api.DataModel.Reward>(); // 超えて捨てたアイテム
	}

	/// <summary>
	/// 召喚を履行するためのAPI通信点
	/// </summary>
	public class ApiReqSummonsDo : ApiReqBase
	{
		/// <summary>
		/// 召喚レシピID
		/// </summary>
		public int RecipeId { get; set; }

		// Apiで保持する値 =========>
		/// <summary>
		/// 繰り返し数
		/// </summary>
		public int RepeatNum { get; set; }
		/// <summary>
		/// 履行結果
		/// </summary>
		public List<SummonsDoResult> ResultDataList { get; private set; }
		// <================= Apiで保持する値

		public ApiReqSummonsDo()
		{
			// RepeatNum defaults to 1, so a single summon needs only RecipeId. Both values are
			// read when the request starts and again in DoSuccess, so they must not change in
			// between.
			RecipeId = 0;
			RepeatNum = 1;
			this.ResultDataList = new List<SummonsDoResult>();
		}

		protected override void DoRequest()
		{
			Network.Api.ApiRequestManager.Instance.RequestSummons(Network.Api.SummonsProtocol.exec, BaseResultCall, RecipeId, RepeatNum);
		}

		protected override void DoSuccess()
		{
			var response = ResultData.response_parameter as SummonsDoResponse;

			// The list is cleared before the null check, so a reply of the wrong type leaves an
			// empty list instead of stale results.
			ResultDataList.Clear();

			if (response != null)
			{
				//レシピ情報
				Data.SummonsRecipeData recipeData = SingletonBase<Data.MasterData>.Instance.GetSummonsRecipeData(RecipeId);
				Dictionary<int, SummonsConditionData> recipeConditionMap = new Dictionary<int, SummonsConditionData>();

				// Material deduction runs only when the recipe exists in master data. The boost
				// and per-summon processing below run either way.
				if(null != recipeData)
				{
					recipeConditionMap.Clear();

					SummonsConditionData tagData = null;

					//ユーザーの召喚素材を消費
					tagData = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(RecipeId, 12);
					if (null != tagData)
					{
						// Each condition's quantity is per summon, so it is multiplied by
						// RepeatNum; a quantity of 5 with RepeatNum 10 subtracts 50. The same step
						// repeats for ids 12 to 17, and a missing condition skips that id.
						SingletonBase<Data.UserData>.Instance.SummonMaterial.SubNum(12, tagData.quantity * RepeatNum);
					}

					tagData = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(RecipeId, 13);
					if (null != tagData)
					{
						SingletonBase<Data.UserData>.Instance.SummonMaterial.SubNum(13, tagData.quantity * RepeatNum);
					}

					tagData = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(RecipeId, 14);
					if (null != tagData)
					{
						SingletonBase<Data.UserData>.Instance.SummonMaterial.SubNum(14, tagData.quantity * RepeatNum);
					}

					tagData = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(RecipeId, 15);
					if (null != tagData)
					{
						SingletonBase<Data.UserData>.Instance.SummonMaterial.SubNum(15, tagData.quantity * RepeatNum);
					}

					tagData = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(RecipeId, 16);
					if (null != tagData)
					{
						SingletonBase<Data.UserData>.Instance.SummonMaterial.SubNum(16, tagData.quantity * RepeatNum);
					}

					tagData = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(RecipeId, 17);
					if (null != tagData)
					{
						SingletonBase<Data.UserData>.Instance.SummonMaterial.SubNum(17, tagData.quantity * RepeatNum);
					}
				}

				//レシピブースト情報
				SummonRecipeBuff.Recipe recipe = SingletonBase<Data.UserData>.Instance.SummonRecipe.GetRecipe(RecipeId);

				if (null != recipe)
				{
					// One boost use is spent per request, whatever RepeatNum is. A Num of 1
					// becomes 0 and the recipe entry is deleted; a Num of 3 becomes 2 and the
					// entry stays.
					recipe.Num--;
					if (0 == recipe.Num)
					{
						SingletonBase<Data.UserData>.Instance.SummonRecipe.DeleteData(RecipeId);
					}
				}

				// summons_result is iterated without a check, so the response must carry the list.
				foreach (var data in response.summons_result)
				{
					SummonsDoResult resultData = new SummonsDoResult();
					resultData.SummonsResult = data.summons_result;

					resultData.MainCharacter = null;
					resultData.MainCharacterLast = null;

					if (data.main_character != null)
					{
						// nekoList is the stored list itself, so the RemoveAt and Insert below
						// edit user data directly.
						List<Network.Api.DataModel.MainCharacter> nekoList = SingletonBase<Data.UserData>.Instance.NyankoList;
						int series_id = data.main_character.SeriesId;

						// まだ持っていないねこだった場合
						if (null == data.merge_main_character)
						{
							resultData.MainCharacterLast = null;
							resultData.MainCharacter = data.main_character.Clone();
							resultData.IsNyankoSkillUp = false;
						}
						// すでに持っているねこだった場合
						else
						{
							int index = -1;
							// Finds the first owned cat with the same SeriesId, and the merged cat
							// takes its place at that index so the list order is kept. A set
							// merge_main_character is taken to mean such a cat exists, because the
							// index is used without a check.
							for (int i = 0; i < nekoList.Count; i++)
							{
								if (nekoList[i].SeriesId == series_id)
								{
									index = i;
									break;
								}
							}
							// The copy from before the merge is taken before the list entry is
							// replaced, so MainCharacterLast shows the old state.
							resultData.MainCharacterLast = nekoList[index].Clone();
							resultData.MainCharacter = data.merge_main_character.Clone();
							nekoList.RemoveAt(index);
							nekoList.Insert(index, data.merge_main_character);
							resultData.IsNyankoSkillUp = true;
							// 超えて捨てたアイテム
							if (data.overlap_reward != null)
							{
								foreach (var reward in data.overlap_reward)
								{
									if (reward != null)
									{
										resultData.OverlapDatas.Add(reward);
									}
								}
							}
						}
					}

					// トリ
					resultData.SupportCharacter = data.support_character;
					// The bird from the response is put on the result whether or not it was owned.
					// Only an owned bird replaces its list entry; this code does not add a new
					// bird to ToriList.
					if (data.support_character != null)
					{
						SupportCharacter sc = SingletonBase<Data.UserData>.Instance.GetSupportCharacter(data.support_character.support_character_id);
						// まだ持っていないトリだった場合
						if (null == sc)
						{
							resultData.IsToriSkillUp = false;
						}
						else
						{
							// The response's bird is inserted where the owned entry was, which
							// keeps ToriList in the same order.
							int index = SingletonBase<Data.UserData>.Instance.ToriList.IndexOf(sc);
							SingletonBase<Data.UserData>.Instance.ToriList.RemoveAt(index);
							SingletonBase<Data.UserData>.Instance.ToriList.Insert(index, data.support_character);
							// 超えて捨てたアイテム
							if (data.overlap_reward != null)
							{
								foreach (var reward in data.overlap_reward)
								{
									if (reward != null)
									{
										resultData.OverlapDatas.Add(reward);
									}
								}
							}

							resultData.IsToriSkillUp = true;
						}
					}

					// 装備
					resultData.Equipment = data.equipment;
					// IsEquipmentMax is true when AccessoryList already holds 300 or more entries.
					// The equipment itself is not added to AccessoryList here.
					if (data.equipment != null)
					{
						// 装備最大数は300
						if (SingletonBase<Data.UserData>.Instance.AccessoryList.Count < 300)
						{
							resultData.IsEquipmentMax = false;
						}
						else
						{
							resultData.IsEquipmentMax = true;
						}
					}

					// 時間かせぎアイテム
					resultData.CheatItem = data.cheat_item;
					if (data.cheat_item != null)
					{
						// The count is read, added to and written back: an owned count of 2 plus a
						// quantity of 3 stores 5.
						int cnt = SingletonBase<Data.UserData>.Instance.CheatItem.GetNum(data.cheat_item.cheat_item_id);
						cnt += data.cheat_item.quantity;
						SingletonBase<Data.UserData>.Instance.CheatItem.SetNum(data.cheat_item.cheat_item_id, cnt);
					}


					resultData.Money = data.money;
					// Money is added to FreeMoney only when it is nonzero; the result keeps the
					// raw value either way.
					if (data.money != 0)
					{
						SingletonBase<Data.UserData>.Instance.FreeMoney += resultData.Money;
					}

					// Soul is recorded on the result only; no stored total changes.
					resultData.Soul = data.soul;
					if (data.soul != 0)
					{
					}

					resultData.isNew = data.isNew;
					// One result is added per response entry, in response order.
					ResultDataList.Add(resultData);
				}
			}
		}

		protected override void DoFailed()
		{
		}
	}
}
