/*
 * Answers API requests locally rather than over the network. Request hands each request to a
 * handler for its category, and that handler builds a response from the UserData and MasterData
 * singletons while changing the user's items, characters and selection in place. A handler returns
 * null for any protocol it does not answer, and Request turns that into an Unknown result; for
 * every other response Request saves the user data and stamps the time fields. UseJewel, AddItem
 * and UseItem change quantities in UserParam.item directly. Handlers then call UpdataUserData to
 * apply the change, and summoning picks its results through two weighted lotteries over master
 * data.
 */
using System;
using System.Net;
using System.Collections.Generic;

using UnityEngine;
using LitJson;
using Network.Api;
using Network.Api.Response;
using Network.Api.DataModel;
using Network.Api.Request;
using Utility;
using Data;

public class HttpClientAlternative
{
	
	//コンストラクタ
	public HttpClientAlternative()
	{
	}
	
	/// <summary>
	/// The returned status_code is Ok in every case, so callers must read
	/// response_parameter.result_code to see whether the request failed.
	/// </summary>
	public static ApiRequestResult Request(ApiRequestManager.RequestDataSet data)
	{
		var result = new ApiRequestResult();
		result.category = data.category;
		result.protocol = data.protocol;
		
		result.status_code = Network.HttpStatusCode.Ok;
		
		result.IsAppVersionUp = false;
		result.IsDataVersionUp = false;
		result.IsDispose = false;
		// A new result holds an empty response; only the categories answered below set one.
		result.response_parameter = null;
		
		// The protocol is cast to the enum for the chosen category. A protocol that the handler
		// does not answer falls to its default case and comes back as null.
		switch (data.category){
		case ApiCategory.quest:
			result.response_parameter = Quest((QuestProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.summons:
			result.response_parameter = Summon((SummonsProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.shop:
			result.response_parameter = Shop((ShopProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.present:
			result.response_parameter = Present((PresentProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.user:
			result.response_parameter = User((UserProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.main_character:
			result.response_parameter = MainCharacter((MainCharacterProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.equipment:
			result.response_parameter = Equipment((EquipmentProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.summons_material:
			result.response_parameter = SummonsMaterial((SummonsMaterialProtocol)data.protocol, data.client.bodyJson);
			break;
		case ApiCategory.cheat_item:
			result.response_parameter = CheatItem((CheatItemProtocol)data.protocol, data.client.bodyJson);
			break;
		default:
			break;
		}
		
		// Null covers both an unknown category and an unanswered protocol. For example,
		// user/get_setting breaks out of its case, so its result gets the Unknown code and a
		// logged message, and nothing is saved.
		if(result.response_parameter == null){
			result.response_parameter = new ApiResponseBase();
			result.response_parameter.result_code = ApiResultCode.Unknown;
			result.response_parameter.error_message = "予期しないリクエストです : " + data.category + " (" + data.protocol + ")";
			Debug.LogError(result.response_parameter.error_message);
		}else{
			// This branch runs for any non-null response, including one whose handler set
			// ShortOfJewel or ShortOfMoney, so user data is saved for those responses too.
			result.response_parameter.error_message = string.Empty;
			
			List<int> cheat_item_ids = null;
			// Only a quest start passes cheat item ids to SaveUserData. The cheat_item_id array is
			// converted to JSON text and parsed back into a List<int>; every other request passes
			// null.
			if(data.category == ApiCategory.quest && data.protocol == (int)QuestProtocol.start)
				cheat_item_ids = JsonMapper.ToObject<List<int>>(JsonMapper.ToJson(data.client.bodyJson["cheat_item_id"]));
			Controller.getInstance().SaveDataManager.SaveUserData(cheat_item_ids);
		}
			
		
		// These time fields are overwritten for every response, including the Unknown one built
		// above.
		result.response_parameter.server_time = (int)Controller.getInstance().CurrentUnixTime;
		result.response_parameter.relogin_flg = 0;
		result.response_parameter.data_version = string.Empty;
		
		return result;
	}
	
	#region Quest
	/// <summary>
	/// Every protocol takes the user from the same UserData singleton, so the responses expose live
	/// objects rather than snapshots.
	/// </summary>
	private static ApiResponseBase Quest(QuestProtocol protocol, JsonData json)
	{
		UserData user = SingletonBase<UserData>.Instance;
		
		switch( protocol )
		{
			// Always answers true; stamina is not read or charged.
			case QuestProtocol.check_stamina:
			{
				QuestCheckStaminaResponse response = new QuestCheckStaminaResponse();
				response.result = true;
                return response;
			}
			case QuestProtocol.start:
			{
				QuestStartResponse response = new QuestStartResponse();
				response.user = user.UserParam;
				response.kickoff_main_character = user.SelectedNyankoData;
				
				// The response lists exactly one skill, taken from the currently selected
				// character's skill data and skill level.
				response.skill = new Network.Api.DataModel.Skill[]{
					new Network.Api.DataModel.Skill(){
						skill_id = user.SelectedNyankoData.SkillData.skill_id,
						skill_level = user.SelectedNyankoData.skill_level,
					},
				};
				
				// The response's cheat_item array is empty, even though the cheat items named in
				// the request are paid for below.
				response.cheat_item = new CheatItem[0];
				response.enemy = null;
				response.baton_main_character = null;
				response.kickoff_support_character = null;
				response.equipment = new Equipment[]{};
				response.kickoff_setting = new KickoffSetting(){
					sequence_id = 15,
				};
				response.ranker = new Ranker[]{};
                var cheat_item_ids = new List<int>();
                // For each requested id, the item's master row is fetched with GetItemData(id, 6)
                // and its use_cost is taken from item id 3 through UseItem. When the quantity is
                // too low, UseItem returns false and leaves the count unchanged; the start goes on
                // either way.
                cheat_item_ids = JsonMapper.ToObject<List<int>>(JsonMapper.ToJson(json["cheat_item_id"]));
                foreach ( var id in cheat_item_ids )
                {
                    var master_data = SingletonBase<MasterData>.Instance;
                    ItemDataBase cheat = master_data.GetItemData(id, 6 );
                    UseItem(3,cheat.use_cost);
                }

				// response.user and user.UserParam are the same object, so the deductions made
				// above show in both.
				user.UpdataUserData(response.user, (int)Controller.getInstance().CurrentUnixTime );
				
				return response;
			}
			case QuestProtocol.end:
			{
				QuestEndResponse response = new QuestEndResponse();
				response.user = null;
				response.kickoff_main_character = null;
				response.baton_main_character = null;
				response.summons_material = null;
				response.evolution_material = null;
				response.summons_recipe = null;
				response.stage_reward = null;
				response.territory = null;
				response.mission = null;
				response.help_user = null;
				response.kickoff_exp = null;
				response.kickoff_money = null;
				response.luck_reward = null;
				
				// The score and moved distance are copied back from the request body, and the
				// money value from the body is added to item 3.
				response.score = (int)json["score"];
                response.moved_distance = (int)json["kickoff_main_character_distance"];
				response.conquerable_score = 0;
                // AddItem returns false and adds nothing if the user has no entry with item_id 3.
                AddItem(3,(int)json["money"]);

                // Saves with the user's own UserParam; response.user stays null.
                user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime);
                return response;
			}
			// Charges the price of purchase item 9002 through UseJewel. On a shortage only
			// result_code changes; the unchanged user is still returned and saved.
			case QuestProtocol.resurrection:
			{
				var response = new UserGetResponse();

				var master = SingletonBase<MasterData>.Instance;
				PurchaseItemData purchaseItemData = master.GetPurchaseItemData( 9002 );

				bool isSpendFlag = UseJewel(purchaseItemData.price);
				if(false == isSpendFlag)
				{
					response.result_code = Network.Api.ApiResultCode.ShortOfJewel;
				}

				response.user = user.UserParam;

				user.UpdataUserData(response.user, (int)Controller.getInstance().CurrentUnixTime);
				return response;
			}
			default:
                break;
		}
		
        return null;
	}
	#endregion
	
	#region Summon
	/// <summary>
	/// Only exec is answered. Each of the repeat_num repetitions runs through a chain of recipes:
	/// it starts at summons_recipe_id, makes summons_count draws with that recipe's summons_id,
	/// then follows chain_summon_id until it reaches 0. For example, a recipe with count 10 that
	/// chains to one with count 1 and chain 0 yields 11 results per repetition.
	/// </summary>
	private static ApiResponseBase Summon(SummonsProtocol protocol, JsonData json)
	{
		switch( protocol )
		{
			case SummonsProtocol.exec:
			{   
				var response = new SummonsDoResponse();
				response.summons_result = new List<SummonsData>();
                int repeat_count = (int)json["repeat_num"];
                SummonsRecipeData _recipe_data = null;
                for ( int i = 0 ; i < repeat_count ; i++ )
                {
                    // Clearing the recipe makes each repetition start again at the requested
                    // recipe instead of where the last chain ended.
                    _recipe_data =null;
                 do
                 {
                     if ( _recipe_data ==null)
                     _recipe_data = SingletonBase<MasterData>.Instance.SummonsRecipeDatas[(int)json["summons_recipe_id"]];
                     else
                     _recipe_data = SingletonBase<MasterData>.Instance.SummonsRecipeDatas[_recipe_data.chain_summon_id];
                     for ( int j = 0 ; j < _recipe_data.summons_count ; j++ )
                     {
                       // summonsDo returns null on a shortage or when it finds no result. The null
                       // is still added to the list, and the loops keep drawing.
                       response.summons_result.Add(summonsDo(_recipe_data.summons_id, response));
                     }                     
                 } while (_recipe_data.chain_summon_id != 0);
                }
				
				return response;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The summons_recipe_id parameter receives the recipe's summons_id. The first lottery picks a
	/// summons_object_id group and the second picks one row from that group; the row is then turned
	/// into a character and the user's costs are paid for this one draw.
	/// </summary>
	private static SummonsData summonsDo(int summons_recipe_id, SummonsDoResponse response)
	{
		var master_data = SingletonBase<MasterData>.Instance;
		var user_data   = SingletonBase<UserData>.Instance;
		
        int result_rank = 0;
        SummonsObjectsData objectsdata = null;
        
        // リストを作る.
        List<int> nyankodata_list = new List<int>();
        foreach ( var item in SingletonBase<UserData>.Instance.NyankoList)
        {
            nyankodata_list.Add(item.main_character_id);
        }

		// 1回目の抽選
		List<Summons1stLotsData> summons_1st_lots_list = new List<Summons1stLotsData>();
		int summons_1st_lots_max = 0;
		// Collects the lottery rows for this summons and adds up their weights. For the confirm
		// recipe, any row whose object group the user already owns completely is left out.
		foreach(var summons_1st_lots_data in master_data.Summons1stLotDatas)
		{
			if( summons_1st_lots_data.Value.summons_id == summons_recipe_id )
			{
                //【新猫招待】確定召喚は未所持か判断
                if (summons_recipe_id == DataUtil.ConfirmRecipeId)
                {
                    if (!HasAllSummonObj(summons_1st_lots_data.Value.summons_object_id))
                    {
                        summons_1st_lots_max += summons_1st_lots_data.Value.encounter_rate;
                        summons_1st_lots_list.Add(summons_1st_lots_data.Value);
                    }
                }
                else
                {
                    summons_1st_lots_max += summons_1st_lots_data.Value.encounter_rate;
                    summons_1st_lots_list.Add(summons_1st_lots_data.Value);
                }
			}
		}
		// Range(0, max) with int arguments never returns max. Weights are subtracted until the
		// value drops below zero; for weights 70, 25 and 5 and a roll of 80, it goes 80 to 10 to
		// -15, so the second row wins. When the total is 0, nothing is picked and result_rank
		// stays 0.
		int next = UnityEngine.Random.Range(0, summons_1st_lots_max);
		foreach(var summons_1st_lots_data in summons_1st_lots_list)
		{
			next = next - summons_1st_lots_data.encounter_rate;
			if( next < 0  )
			{
				result_rank = summons_1st_lots_data.summons_object_id;
				break;
			}
		}
		
		// 2回目の抽選
		List<SummonsObjectsData> summons_objects_list = new List<SummonsObjectsData>();
		summons_1st_lots_max = 0;
		// Collects the rows of the chosen group and adds up their weights, reusing
		// summons_1st_lots_max as the total. For the confirm recipe, character rows (type 2) the
		// user already owns are skipped.
		foreach(var summons_objects_data in master_data.SummonsObjectDatas)
		{
            
			if( summons_objects_data.Value.summons_object_id == result_rank)
			{
                //【新猫招待】確定召喚で所持済みの猫は排出しない設定にしました
                if (summons_objects_data.Value.summons_object_type == 2 && 
                    summons_recipe_id == DataUtil.ConfirmRecipeId && 
                         user_data.GetMainCharacter(summons_objects_data.Value.summons_object_value_1) != null)
                {
                    //選択肢から外す.
                    continue;
                }


				summons_1st_lots_max += summons_objects_data.Value.encounter_rate;
				summons_objects_list.Add(summons_objects_data.Value);
			}
            
		}

        //【新猫招待】リスト0件は通常召喚を流す.
		if( summons_1st_lots_max == 0 && summons_recipe_id == DataUtil.ConfirmRecipeId) 
		{
            // When every candidate was skipped as owned, the group is scanned again without that
            // filter, so an already owned character can still be drawn.
            Debug.Log("確定召喚の候補がありません");
			    foreach ( var summons_objects_data in master_data.SummonsObjectDatas)
                {
                    if (summons_objects_data.Value.summons_object_id == result_rank)
                    {
                        summons_1st_lots_max += summons_objects_data.Value.encounter_rate;
                        summons_objects_list.Add(summons_objects_data.Value);
                    }
                }
		}
		// Uses the same weighted pick as the first lottery. A zero total leaves objectsdata null,
		// which leads to the log and null return below.
		next = UnityEngine.Random.Range(0, summons_1st_lots_max);
		foreach(var summons_objects_data in summons_objects_list)
		{
			next = next - summons_objects_data.encounter_rate;
			if( next < 0 )
			{
				objectsdata = summons_objects_data;
				break;
			}
		}

		if( objectsdata == null ){
			Debug.LogError("summon result error : objects data not found!");
			return null;
		}
		
		// データの作成
		var data = new SummonsData();
		// Looks up the first lottery row by the key "<summons_recipe_id>_<result_rank>"; for
		// example, 4 and 201 give "4_201".
		data.summons_result            = master_data.Summons1stLotDatas[ summons_recipe_id + "_" + result_rank ].result_rank;
		data.main_character            = null;
		data.support_character         = null;
		data.equipment                 = null;
		data.cheat_item                = null;
		data.money                     = 0;
		data.merge_main_character      = null;
		data.overlap_reward            = null;
		data.soul                      = 0;
        data.isNew                     = false;
        // Only object type 2 makes a result; any other type is logged and returns null.
        switch (objectsdata.summons_object_type)
		{
			case 2:
				var main_chara = DataUtil.CreateMainCharaData(
					objectsdata.summons_object_value_1, 
					1, 
					0,
					0,
					1,
					0,
					0,
					(int)Controller.getInstance().CurrentUnixTime
				);

				// Nothing has been charged yet when this returns.
				if( main_chara == null ) return null;

                // Costs are checked in the order 3, 5, 102, 1, and each condition id with a master
                // row is charged. Ids 1 and 102 go through UseJewel and id 5 through UseItem with
                // its result ignored. Charges already made are not given back when a later one
                // fails.
                var summons_cost_id = new int[]{ 3 , 5 , 102 , 1 };
                foreach (var id in summons_cost_id)
                {
                    var cond = master_data.GetSummonsConditionData(summons_recipe_id,id);
                    if ( cond != null)
                    {
                        switch (id)
                        {
                            case 1:
                            case 102:
                                if(false == UseJewel(cond.quantity))
                                {
                                    response.result_code = Network.Api.ApiResultCode.ShortOfJewel;
                                    return null;
                                }
                                break;
                            case 5:
                                UseItem(cond.summons_material_id, DataUtil.GetSoulNumInSpecialSummon());
                                break;
                            default:
                                if(false == UseItem(cond.summons_material_id, cond.quantity))
                                {
                                    response.result_code = Network.Api.ApiResultCode.ShortOfMoney;
                                    return null;
                                }
                                break;
                    }
                    }
                }
				// A new character is added and may become the selected one. An owned one has its
				// num count raised instead, and for summons id 2 it also gives
				// OverlapRewardSoulNum of item 5.
				if( addNyanko(main_chara) ){
					changeShutsujin(main_chara);
                    data.isNew = true;
				}else{
					user_data.GetMainCharacter(main_chara.main_character_id).num++;
					if ( summons_recipe_id == 2)
					{
						AddItem(5,DataUtil.OverlapRewardSoulNum);
						data.soul  = DataUtil.OverlapRewardSoulNum;
					}
				}

				data.main_character = main_chara;
				// The user data is updated after every single draw, not once per request.
				user_data.UpdataUserData(user_data.UserParam, (int)Controller.getInstance().CurrentUnixTime );

				break;
			default:
				Debug.LogError("summon result error : " + objectsdata.summons_id+", "+objectsdata.summons_object_id+", "+objectsdata.summons_object_type);
				return null;
		}
		return data;
	}

    /// <summary>
    /// Returns false as soon as a row in the group names a character the user lacks. It returns
    /// true otherwise, and also when no row matches the group. Row types are not checked.
    /// </summary>
    private static bool HasAllSummonObj(int summons_object_id)
    {
        foreach (var sumObj in SingletonBase<MasterData>.Instance.SummonsObjectDatas)
        {
            if (sumObj.Value.summons_object_id == summons_object_id)
            {
                if (SingletonBase<UserData>.Instance.GetMainCharacter(sumObj.Value.summons_object_value_1) != null)
                {
                    continue;
                }
                else
                {
                    return false;
                }

            }
        }
        return true;
    }

	#endregion
	
	#region Shop
	private static ApiResponseBase Shop(ShopProtocol protocol, JsonData json)
	{
		var master = SingletonBase<MasterData>.Instance;
		var user = SingletonBase<UserData>.Instance;
		// store_type is read before the switch, so every shop protocol needs it in the request
		// body.
		int store_type = (int)json["store_type"];
		
		switch( protocol )
		{
			case ShopProtocol.list:
			{
				ShopListResponse response = new ShopListResponse();
				response.purchase_item = new List<PurchaseItem>();
				// Copies each master row with a matching store_type; their order is the order in
				// which the master collection is enumerated.
				foreach(var item in master.PurchaseItemDatas )
				{
					if( item.Value.store_type == store_type )
					{
						PurchaseItem item_data = new PurchaseItem();
						item_data.purchase_item_type = item.Value.purchase_item_type;
						item_data.purchase_item_id   = item.Value.purchase_item_id;
						item_data.name               = item.Value.name;
						item_data.quantity           = item.Value.quantity;
						item_data.purchase_max       = item.Value.purchase_max;
						item_data.price              = item.Value.price;
						item_data.effective_limit    = item.Value.EffectivePeriodTo;
                        item_data.priority           = item.Value.priority;
						response.purchase_item.Add(item_data);
					}
				}
				return response;
			}
			case ShopProtocol.exchange:
			{
				ShopExchangeResponse response = new ShopExchangeResponse();
				
				// クエリ取得
				PurchaseItemData purchaseItemData = master.GetPurchaseItemData( (int)json["purchase_item_id"] );

				response.purchase_item = new PurchaseItem(){
					purchase_item_type = purchaseItemData.purchase_item_type,
					purchase_item_id   = purchaseItemData.purchase_item_id,
					name               = purchaseItemData.name,
					quantity           = purchaseItemData.quantity,
					purchase_max       = purchaseItemData.purchase_max,
					price              = purchaseItemData.price,
					effective_limit    = purchaseItemData.EffectivePeriodTo
				};
				
				// The price is paid before any contents are granted. On a shortage the unchanged
				// user is returned without saving.
				if(false == UseJewel(purchaseItemData.price))
				{
					response.result_code = Network.Api.ApiResultCode.ShortOfJewel;
					response.user = user.UserParam;
					return response;
				}

				List<PurchaseItemContentsData> contents = master.GetPurchaseItemContentsDatas(purchaseItemData.purchase_item_id); //アイテム全取得
				foreach(var item in contents){
					// Object types 1, 6 and 7 each add object_id by quantity; other types are
					// skipped. AddItem adds nothing when the user has no entry with that id.
					switch(item.object_type){
						case 1: // 初期パーティ枠
							AddItem(item.object_id, item.quantity );
							break;
						case 6: // アイテム
						case 7: // CPU
							AddItem(item.object_id, item.quantity );
							break;
					}
				}

				user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
                response.user = user.UserParam;
				return response;
			}
			// No price is deducted here. Only contents with object_id 102 and the jewel object
			// type are granted; every other row is skipped.
			case ShopProtocol.purchase:
			{
					int object_id = 102;
					
					ShopPurchaseResponse response = new ShopPurchaseResponse();
					
					// クエリ取得
					PurchaseItemData purchaseItemData = master.GetPurchaseItemData( (int)json["purchase_item_id"] );

					response.purchase_item = new PurchaseItem(){
						purchase_item_type = purchaseItemData.purchase_item_type,
						purchase_item_id   = purchaseItemData.purchase_item_id,
						name               = purchaseItemData.name,
						quantity           = purchaseItemData.quantity,
						purchase_max       = purchaseItemData.purchase_max,
						price              = purchaseItemData.price,
						effective_limit    = purchaseItemData.EffectivePeriodTo
					};
					
					//加算処理
					List<PurchaseItemContentsData> contents = master.GetPurchaseItemContentsDatas(purchaseItemData.purchase_item_id); //アイテム全取得
					foreach(var item in contents){
						if( item.object_id != object_id ) continue;

                        if(item.object_type!=(int)CoreInfoData.PurchaseObjType.TYPE_JEWEL)continue;

						Debug.Log("課金成功!");
						AddItem(item.object_id, item.quantity );

                        var purchase_item_data = SingletonBase<MasterData>.Instance.GetPurchaseItemData(purchaseItemData.purchase_item_id);
                        // 二重課金防止のために課金情報を保存しておく
                        int payment = int.Parse(Controller.getInstance().PurchaseManager.GetPrice(purchase_item_data.product_id));
                        Controller.getInstance().SaveDataManager.SetPaymentData(payment);
                    }

					user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
					
					response.user = user.UserParam;
					return response;
			}
		}
		
		return null;
	}
	#endregion
	
	#region User
	private static ApiResponseBase User(UserProtocol protocol, JsonData json)
	{
		var user = SingletonBase<UserData>.Instance;
		
		switch( protocol )
		{
		
			// Returns the live UserParam and RankingResultData objects.
			case UserProtocol.get:
			{
				UserGetResponse response = new UserGetResponse();
				response.user = user.UserParam;
				response.ranking_result = user.RankingResultData;
				return response;
			}
			case UserProtocol.set_name:
			{
				UserSetNameResponse response = new UserSetNameResponse();
				// The requested name is stored as given, with register_status always 0.
				response.registered_name = (string)json["name"];
				response.register_status = 0;
				
				user.UserParam.name = response.registered_name;
				
				user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
				return response;
			}
			case UserProtocol.set_tutorial_progress:
			{   ApiResponseBase responce = new ApiResponseBase();
				user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
				return responce;
			}
			case UserProtocol.get_setting:
			{
				// Both setting protocols break out and return null, so Request reports them as
				// Unknown.
				break;
			}
			case UserProtocol.set_setting:
			{
				break;
			}
		}
		
		return null;
	}
    #endregion

    #region MainCharacter
    private static ApiResponseBase MainCharacter(MainCharacterProtocol protocol, JsonData json)
    {
        var user = SingletonBase<UserData>.Instance;
        switch( protocol )
		{
		
			case MainCharacterProtocol.set_position:
			{
                // The current selection's flag is cleared first. If no character matches the id,
                // the index stays the same but that character is no longer marked, and with
                // duplicate ids the last match becomes selected.
                MainCharacterListResponse response = new MainCharacterListResponse();
                user.SelectedNyankoData.SetUp = Data.SetUpType.None;
                int main_chara_id = (int)json["kickoff_main_character_id"];
                for( int n = 0; n < user.NyankoList.Count; n++ ) 
                {
                    if(user.NyankoList[n].main_character_id == main_chara_id)
                    {
                        user.SelectedNyankoIndex = n;
                        user.NyankoList[user.SelectedNyankoIndex].SetUp = Data.SetUpType.Shutujin;
                    }
                }
				response.main_character = user.NyankoList;
				return response;
			}
		}
        return null;
    }
    #endregion

    #region Equipment
	private static ApiResponseBase Equipment(EquipmentProtocol protocol, JsonData json)
	{
		var user = SingletonBase<UserData>.Instance;
		
		switch( protocol )
		{
		
			case EquipmentProtocol.list:
			{
				EquipmentListResponse response = new EquipmentListResponse();
				// The response holds the user's AccessoryList object itself, while each box
				// becomes a new EquipmentBox carrying its ID and SequenceId.
				response.equipment = user.AccessoryList;
				response.equipment_box = new List<EquipmentBox>();
				foreach(var box in user.AccessoryBox)
				{
					response.equipment_box.Add(new EquipmentBox(){
						equipment_box_id      = box.ID,
						equipment_sequence_id = box.SequenceId,
					});
				}
				return response;
			}
		}
		
		return null;
	}
	#endregion

    #region SummonsMaterial, CheatItem
	private static ApiResponseBase SummonsMaterial(SummonsMaterialProtocol protocol, JsonData json)
	{
		var user = SingletonBase<UserData>.Instance;
		
		switch( protocol )
		{
			case SummonsMaterialProtocol.list:
			{
				SummonsMaterialListResponse response = new SummonsMaterialListResponse();
				var materials = new List<SummonsMaterial>();
				foreach(var item in user.UserParam.item)
				{
					// Keeps only entries whose item_id is from 12 to 17, inclusive.
					if( item.item_id >= 12 && item.item_id <= 17 )
						materials.Add(new SummonsMaterial(){ summons_material_id = item.item_id, quantity = item.quantity });
				}
				response.summons_material = materials.ToArray();
				return response;
			}
		}
		
		return null;
	}
	
	private static ApiResponseBase CheatItem(CheatItemProtocol protocol, JsonData json)
	{
		var user = SingletonBase<UserData>.Instance;
		
		switch( protocol )
		{
			case CheatItemProtocol.list:
			{
				CheatItemListResponse response = new CheatItemListResponse();
				var cheat_items = new List<CheatItem>();
				foreach(var item in user.UserParam.item)
				{
					// Keeps only entries whose item_id is a defined value of CheatItemBuff.eID.
					if( Enum.IsDefined(typeof(Buff.CheatItemBuff.eID), item.item_id) )
						cheat_items.Add(new CheatItem(){ cheat_item_id = item.item_id, quantity = item.quantity });
				}
				response.cheat_item = cheat_items.ToArray();
				return response;
			}
		}
		
		return null;
	}
	#endregion

    #region Present
    private static ApiResponseBase Present(PresentProtocol protocol, JsonData json)
	{
		var user = SingletonBase<UserData>.Instance;
		
		switch( protocol )
		{
		
			case PresentProtocol.give:
			{
				ShopPresentGiveResponse response = new ShopPresentGiveResponse();
				// present_id is used directly as the key into MissionRewardsDatas. The quantity
				// comes from reward_value_2, which is also copied into value_2.
				MissionRewardsData missionRewardsData = SingletonBase<MasterData>.Instance.MissionRewardsDatas[ (int)json["present_id"] ];

				response.present = new Present(){
					present_sequence_id = missionRewardsData.id,
					type                = missionRewardsData.reward_type,
					quantity            = missionRewardsData.reward_value_2,
					value_1             = missionRewardsData.reward_value_1,
					value_2             = missionRewardsData.reward_value_2,
					value_3             = missionRewardsData.reward_value_3,
					value_4             = missionRewardsData.reward_value_4,
					add_min             = 0,
					title               = "ミッションクリア",
					description         = "ミッションクリアの報酬",
					accepted            = (int)Controller.getInstance().CurrentUnixTime,
				};
				// Types 1 and 6 add value_1 by quantity, type 2 grants a character the same way
				// summoning does, and any other type only fills in the response.
				switch (response.present.type)
				{
					case 1: // ごはん
					case 6: // アイテム
						AddItem(response.present.value_1, response.present.quantity );
						break;
					case 2: // にゃんこ
						var main_chara = DataUtil.CreateMainCharaData(
							response.present.value_1, 
							1, 
							0,
							0,
							1,
							0,
							0,
							(int)Controller.getInstance().CurrentUnixTime
						);
						if( addNyanko(main_chara) ){
							changeShutsujin(main_chara);
						}else{
							user.GetMainCharacter(main_chara.main_character_id).num++;
						}
						break;
				}
					
				user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
				return response;
			}
		}
		
		return null;
	}
	#endregion
	
	#region Private Method

	/// <summary>
	/// The check uses user.Jewel, but the cost is taken from the item 1 entry first, and whatever
	/// goes below zero is taken from item 102. For example, with 30 and 100 held and a cost of 50,
	/// item 1 becomes 0 and item 102 becomes 80. Nothing changes when it returns false.
	/// </summary>
	private static bool UseJewel( int useNum )
	{
		var user = SingletonBase<Data.UserData>.Instance;
		const int itemId = 102;
		
		Item jewel = null;
		Item coin = null;
		foreach(var item in user.UserParam.item){
			if(item.item_id == itemId){
				jewel = item;
			}
			if(item.item_id == 1 ){
				coin = item;
			}
		}

		if(user.Jewel >= useNum)
		{
			coin.quantity -= useNum;
			if( coin.quantity < 0 )
			{
				jewel.quantity += coin.quantity;
				coin.quantity = 0;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Changes only the first entry with a matching id and creates no entry when none exists. A
	/// negative quantity subtracts with no floor, and isUpdate saves at once. Callers in this class
	/// leave isUpdate false and save the user data themselves.
	/// </summary>
	public static bool AddItem( int id, int quantity, bool isUpdate = false )
	{
		var user = SingletonBase<UserData>.Instance;
		foreach(var item in user.UserParam.item){
			if(item.item_id == id ){
				item.quantity = item.quantity + quantity;
				if(isUpdate)user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The check and deduction use only the first entry with a matching id; when that entry holds
	/// too few, nothing changes.
	/// </summary>
	public static bool UseItem( int id, int quantity, bool isUpdate = false )
	{
		var user = SingletonBase<UserData>.Instance;
		foreach(var item in user.UserParam.item){
			if(item.item_id == id ){
				if( item.quantity >= quantity )
				{
					item.quantity -= quantity;
					if(isUpdate)user.UpdataUserData(user.UserParam, (int)Controller.getInstance().CurrentUnixTime );
					return true;
				}
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// A clone is added, so the object passed in is not the one kept in NyankoList.
	/// </summary>
	private static bool addNyanko( MainCharacter nyanko )
	{
		var user = SingletonBase<UserData>.Instance;
		if(user.GetMainCharacter(nyanko.main_character_id) == null){
			user.NyankoList.Add(nyanko.Clone());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Selects the last element of NyankoList, so it must run right after addNyanko has appended
	/// the clone. The switch happens only when the new character's max_evolve is at least the
	/// current one's; for example, 3 against 3 switches, but 2 against 3 does not.
	/// </summary>
	private static bool changeShutsujin( MainCharacter nyanko )
	{
		var user = SingletonBase<UserData>.Instance;
		if(nyanko.BaseData.max_evolve >= user.SelectedNyankoData.BaseData.max_evolve){
			user.SelectedNyankoData.SetUp = Data.SetUpType.None;
			user.SelectedNyankoIndex = user.NyankoList.Count -1;
			user.NyankoList[user.SelectedNyankoIndex].SetUp = Data.SetUpType.Shutujin;
			return true;
		}
		return false;
	}
	#endregion
}
