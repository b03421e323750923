/*
 * Builds requests for the game server API, sends them, and turns each JSON response into a typed
 * result for the caller. Each public RequestX method calls PrepareRequest, fills the request body
 * for its protocol, then calls Request. PrepareRequest stores the caller's callback in the single
 * shared onResult, resets the shared client, builds the URL from category and protocol, and
 * records both on the data set. Responses arrive through the HttpClient events in FinishCallback,
 * which picks a parser from jsonParsers by category. FinishCallback then updates the server time
 * and either starts a silent re-login, shows a version-up popup, or stores LastResult and calls
 * onResult. Because one data set and one callback slot are shared, starting a new request replaces
 * the pending callback, and LateAwake must have run before any request is made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Network.Api.DataModel;
using Network.Api.Response;

namespace Network.Api
{
	/// <summary>
	/// Carries two HttpClient components on one persistent GameObject. basicRequestData serves
	/// every public request, while loginRequestData is kept for the internal re-login, so re-login
	/// never overwrites the failed request that Retry later resends.
	/// </summary>
	public class ApiRequestManager : SingletonMonoBehaviour<ApiRequestManager>
	{
		// SessionIDプロパティ.
		public string SessionID { get; private set; } 

		// 前回のリクエストの結果.
		public ApiRequestResult LastResult { get; private set; }

		// リクエストの通信タイムアウト時間.
		public float TimeoutSecond { get; set; }

		// UserID.
		string userID;
		/// <summary>
		/// Sent as store_type in shop and login bodies. Its value 2 is the number the storeType
		/// enum gives Android, because iOS is 1 and Android follows it implicitly.
		/// </summary>
		public const int STORE_TYPE = 2;

		/// <summary>
		/// Register and login send the backing field userID as melrator_id, so a caller must set
		/// this property before either of those requests.
		/// </summary>
		public string UserID { 
			get { return userID; } 
			set { userID = value; } 
		}

		// 通信中かどうか.
		public bool IsConnection { get { return indicator.Enabled; } }
		
		// iOSSubmitting
		public bool iOSSubmitting { set { Controller.getInstance().iOSSubmitting = value; } }

		// 環境ごとのベースURI.
		const string BASE_URI_DAILY = "";
		const string BASE_URI_DEV = "";
		const string BASE_URI_QA = "";
		const string BASE_URI_STAGE = "http://api.gameserver.example:82/api/";
		const string BASE_URI_PRODUCT = "http://api.gameserver.example/api/";

		// 環境ごとのコンテンツ配信用のベースURI.
		const string DOWNLOAD_BASE_URI_DAILY = "";
		const string DOWNLOAD_BASE_URI_DEV = "";
		const string DOWNLOAD_BASE_URI_QA = "";
		const string DOWNLOAD_BASE_URI_STAGE = "http://res.gameserver.example:82/resource/check/list/";
		const string DOWNLOAD_BASE_URI_PRODUCT = "http://res.gameserver.example/resource/check/list/";

		// 環境ごとのバトル広告向けのベースURI.
		const string INFO_URI_DAILY = "";
		const string INFO_URI_DEV = "";
		const string INFO_URI_QA = "";
		const string INFO_URI_STAGE = "http://api.gameserver.example:82/page/";
		const string INFO_URI_PRODUCT = "http://api.gameserver.example/page/";

		// 使用する環境のURI.
		const string BASE_URI = "http://api.gameserver.example/api/";
		const string DOWNLOAD_BASE_URI = "http://res.gameserver.example/resource/check/list/";
		const string INFO_URI = "http://api.gameserver.example/page/";
		/// <summary>
		/// DownloadPlatformUri starts from this value. RequestDownload appends the joined fileset
		/// numbers to it instead of using BaseUri.
		/// </summary>
		const string DOWNLOAD_PLATFORM_URI = "http://res.gameserver.example/resource/check/list/android/";

		// ベースURI.
		public readonly string[] BaseUris = {
			BASE_URI_DAILY,
			BASE_URI_DEV,
			BASE_URI_QA,
			BASE_URI_STAGE,
			BASE_URI_PRODUCT,
		};

		// コンテンツ配信用のベースURI.
		public readonly string[] DownloadBaseUris = {
			DOWNLOAD_BASE_URI_DAILY,
			DOWNLOAD_BASE_URI_DEV,
			DOWNLOAD_BASE_URI_QA,
			DOWNLOAD_BASE_URI_STAGE,
			DOWNLOAD_BASE_URI_PRODUCT,
		};

		// バトル広告向けのベースURI.
		public readonly string[] InfoUris = {
			INFO_URI_DAILY,
			INFO_URI_DEV,
			INFO_URI_QA,
			INFO_URI_STAGE,
			INFO_URI_PRODUCT,
		};
		// リクエストに使用するベースのURI.
		public string BaseUri = BASE_URI;

		// プラットフォームごとのコンテンツ配信用URI.
		public string DownloadPlatformUri = DOWNLOAD_PLATFORM_URI;

		// プラットフォームごとのバトル広告向けのURI.
		public string InfoUri = INFO_URI;
		
		/// <summary>
		/// Receives the ApiRequestResult for a request. It is invoked from Request, FinishCallback,
		/// DisposeCallback and LoginFinishCallback, and always through the one shared onResult
		/// field.
		/// </summary>
		public delegate void OnResultCallback(ApiRequestResult result);

		/// <summary>
		/// Holds the state for one client. Category and protocol are written by PrepareRequest so
		/// that the finish callback, which only gets the WWW object, knows which parser to run.
		/// isSessionID is set to true on every prepare and cleared only for register and login.
		/// </summary>
		public class RequestDataSet
		{
			public HttpClient client; 
			public ApiCategory category;
			/// <summary>
			/// Holds the protocol enum cast to int. Each category parser casts it back to that
			/// category's own protocol enum, so the value is only meaningful together with
			/// category.
			/// </summary>
			public int protocol;
			public bool isSessionID;
		}

		// リクエストコールバック
		OnResultCallback onResult;

		// リトライする場合、以前の失敗時のレスポンスを保持しておくための退避場所.
		ApiRequestResult tmpResult;

		// リクエスト情報格納.
		RequestDataSet basicRequestData = new RequestDataSet();

		// ログインリクエスト情報格納.
		RequestDataSet loginRequestData = new RequestDataSet();

		// JsonParserの辞書を作成する.
		Dictionary<ApiCategory, System.Action<ApiRequestResult, string>> jsonParsers;

		// サーバーとの通信を可能とするためのフォーマットのデリゲート.
		private delegate bool ParseJsonDelegate(ApiRequestResult result, JsonReader reader);
		
		// 環境判定値.
		public enum envType {
			/// <summary>
			/// The members are declared in the same order as the entries of BaseUris,
			/// DownloadBaseUris and InfoUris.
			/// </summary>
			Daily,
			Developer,
			Check,
			Stage,
			Production
		}

		// ストア種別.
		public enum storeType { 
			/// <summary>
			/// Android takes the next value, 2, which matches STORE_TYPE.
			/// </summary>
			iOS = 1, 
			Android, 
		}
		
		// APIのバージョン.
		const string API_VERSION = "v1.0.0";
		
		// Blake2で使用するsalt.
		const string BLAKE2_SALT = "YOUR_BLAKE2_KEY";
		
		// 格納するindicatorのインスタンス.
		IndicatorController indicator;
		
		/// <summary>
		/// Sets up everything the request methods rely on: both clients and their event hooks, the
		/// empty SessionID, the parser table and the loading indicator. Any RequestX call made
		/// before this runs would dereference a null client or dictionary.
		/// </summary>
		protected override void LateAwake ()
		{
			
			// シーンが推移してもこのオブジェクトを削除しない
			DontDestroyOnLoad (this.gameObject);
			
			// OnDone and OnError both lead to FinishCallback. Error responses are therefore parsed
			// the same way as successes, and the parsed result and status code decide what happens
			// next.
			basicRequestData.client = this.gameObject.AddComponent<HttpClient>();
			basicRequestData.client.OnDone += this.FinishCallback;
			basicRequestData.client.OnError += this.FinishCallback;
			basicRequestData.client.OnDispose += this.DisposeCallback;
			// The login client has its own handlers, so a re-login response goes to
			// LoginFinishCallback and does not re-enter the normal completion path.
			loginRequestData.client = this.gameObject.AddComponent<HttpClient>();
			loginRequestData.client.OnDone += this.LoginFinishCallback;
			loginRequestData.client.OnError += this.LoginFinishCallback;
			loginRequestData.client.OnDispose += this.LoginDisposeCallback;
			
			// 初期化.
			this.SessionID = string.Empty;
			this.TimeoutSecond = -1f;
			
			// Dictionary.Add throws on a duplicate key, so each category may be registered only
			// once. ParseJson looks parsers up by result.category, and a category left out of this
			// table falls back to the base response type.
			jsonParsers = new Dictionary<ApiCategory, System.Action<ApiRequestResult, string>>();
			jsonParsers.Add(ApiCategory.user, this.ParseJsonUser);
			jsonParsers.Add(ApiCategory.main_character, this.ParseJsonMainCharacter);
			jsonParsers.Add(ApiCategory.support_character, this.ParseJsonSupportCharacter);
			jsonParsers.Add(ApiCategory.equipment, this.ParseJsonEquipment);
			jsonParsers.Add(ApiCategory.summons_material, this.ParseJsonSummonsMaterial);
			jsonParsers.Add(ApiCategory.evolution_material, this.ParseJsonEvolutionMaterial);
			jsonParsers.Add(ApiCategory.summons_recipe, this.ParseJsonSummonsRecipe);
			jsonParsers.Add(ApiCategory.cheat_item, this.ParseJsonCheatItem);
			jsonParsers.Add(ApiCategory.summons, this.ParseJsonSummons);
			jsonParsers.Add(ApiCategory.friend, this.ParseJsonFriend);
			jsonParsers.Add(ApiCategory.friend_request, this.ParseJsonFriendRequest);
			jsonParsers.Add(ApiCategory.block, this.ParseJsonBlock);
			jsonParsers.Add(ApiCategory.quest, this.ParseJsonQuest);
			jsonParsers.Add(ApiCategory.territory, this.ParseJsonTerritory);
			jsonParsers.Add(ApiCategory.ranking, this.ParseJsonRanking);
			jsonParsers.Add(ApiCategory.mission, this.ParseJsonMission);
			jsonParsers.Add(ApiCategory.shop, this.ParseJsonShop);
			jsonParsers.Add(ApiCategory.present, this.ParseJsonPresent);
			jsonParsers.Add(ApiCategory.serial, this.ParseJsonSerial);
			jsonParsers.Add(ApiCategory.login_bonus, this.ParseJsonLoginBonus);
			jsonParsers.Add(ApiCategory.invitation, this.ParseJsonInvitation);
			jsonParsers.Add(ApiCategory.help, this.ParseJsonHelp);
			jsonParsers.Add(ApiCategory.download, this.ParseJsonDownload);
			jsonParsers.Add(ApiCategory.campaign, this.ParseJsonCampaign);
			jsonParsers.Add(ApiCategory.minigame, this.ParseJsonMinigame);
			jsonParsers.Add(ApiCategory.information, this.ParseJsonInfo);
			jsonParsers.Add(ApiCategory.utility, this.ParseJsonUtility);
			
			// The indicator prefab is loaded with ResourceLoadMode.Immediate, so IsReady can be
			// checked right away on the returned handle.
			ResourceHandle<AssetResource> ah = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAssetFromResources("Prefabs/Common/Indicator", typeof(GameObject), ResourceLoadMode.Immediate);
			GameObject obj = null;
			if (ah.IsReady) obj = SingletonMonoBehaviour<ResourceManager>.Instance.Instantiate(ah) as GameObject;
			// Making the indicator a child of this object means DontDestroyOnLoad on this root
			// keeps it alive across scene changes as well.
			obj.transform.SetParent(transform);
			indicator = obj.GetComponent<IndicatorController>();
			
		}
		
		#region リクエスト系.
//------------------------------------
// ApiRequestManager.UserProtocol.
//------------------------------------
		
		public void RequestUser(
			UserProtocol protocol, 
			OnResultCallback callback,
			string userName = null, 
			DataModel.UserSetting setting = null,
			int tutorialProgress = 0
			){
			
			// PrepareRequest must come first because it calls Reset on the client and sets
			// isSessionID to true. The protocol-specific body fields and the session flag are
			// adjusted afterwards. protocol.ToString() becomes the last URL segment, so set_name
			// requests BaseUri + "user/set_name".
			this.PrepareRequest(
				basicRequestData,
				callback,
				ApiCategory.user,
				protocol.ToString(),
				(int)protocol);

			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case UserProtocol.register:
					// Registration sends the stored userID and clears isSessionID after
					// PrepareRequest has set it, so no session is expected for this call.
					client.bodyJson["melrator_id"] = userID;
					basicRequestData.isSessionID = false;
					break;
				case UserProtocol.login:
					// Login uses the same body helper as InnerLoginRequest, so both login paths
					// send identical fields.
					this.SetLoginRequestparameter(basicRequestData);
					break;
				case UserProtocol.get:
					// Nothing.
					break;
				case UserProtocol.set_name:
					client.bodyJson["name"] = userName;
					break;
				case UserProtocol.get_setting:
					// Nothing.
					break;
				case UserProtocol.set_setting:
					// The setting object is serialized and parsed back into JsonData, so it is
					// placed as a nested JSON object in the body rather than as an escaped string.
					client.bodyJson["setting"] = JsonMapper.ToObject(JsonMapper.ToJson(setting));
					break;
				case UserProtocol.set_tutorial_progress:
					// The value sent is the progress held in Data.UserData at call time.
					client.bodyJson["tutorial_progress"] = Data.UserData.Instance.UserParam.tutorial_progress;
					break;
				case UserProtocol.daily_login:
					break;
				default: 
					break;
			}

			// The body is complete at this point, and Request hands the whole data set to the
			// sender.
			this.Request(
				basicRequestData,
				true);
		}
		
		
//------------------------------------
// ApiRequestManager.MainCharacterProtocol.
//------------------------------------

		public void RequestMainCharacter(
			MainCharacterProtocol protocol, 
			OnResultCallback callback,
			int nyankoID = 0,
			int passNyankoID = 0,
			int castleID = 0)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.main_character,
				protocol.ToString(),
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case MainCharacterProtocol.list: 
					break;
				case MainCharacterProtocol.set_position:
					// set_position is the only main-character call that sends two ids, a kickoff
					// id and a baton id. The other protocols send only main_character_id, and list
					// sends nothing beyond the prepared data.
					client.bodyJson["kickoff_main_character_id"] = nyankoID;
					client.bodyJson["baton_main_character_id"] = passNyankoID;
					break;
				case MainCharacterProtocol.set_territory:
					// Here the castleID parameter is sent as territory_id next to the character
					// id.
					client.bodyJson["main_character_id"] = nyankoID;
					client.bodyJson["territory_id"] = castleID;
					break;
				case MainCharacterProtocol.reinforce: 
					client.bodyJson["main_character_id"] = nyankoID;
					break;
				case MainCharacterProtocol.reinforce_skill: 
					client.bodyJson["main_character_id"] = nyankoID;
					break;
				case MainCharacterProtocol.unlock_level_capacity:
					client.bodyJson["main_character_id"] = nyankoID;
					break;
				case MainCharacterProtocol.evolution:
					client.bodyJson["main_character_id"] = nyankoID;
					break;
				default: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.SupportCharacterProtocol.
//------------------------------------
		
		public void RequestSupportCharacter(
			SupportCharacterProtocol protocol, 
			OnResultCallback callback,
			int charaID = 0)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.support_character,
				protocol.ToString(),
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case SupportCharacterProtocol.list: 
					break;
				case SupportCharacterProtocol.set_position:
					// Every support-character protocol except list identifies the character by
					// support_character_id, using the same charaID argument.
					client.bodyJson["support_character_id"] = charaID;
					break;
				case SupportCharacterProtocol.reinforce: 
					client.bodyJson["support_character_id"] = charaID;
					break;
				case SupportCharacterProtocol.reinforce_without_fail: 
					client.bodyJson["support_character_id"] = charaID;
					break;
				default: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		

//------------------------------------
// ApiRequestManager.EquipmentProtocol.
//------------------------------------
		
		public void RequestEquipment(
			EquipmentProtocol protocol, 
			OnResultCallback callback,
			int sequenceID = 0,
			int boxID = 0)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.equipment,
				protocol.ToString(),
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case EquipmentProtocol.list: 
					break;
				case EquipmentProtocol.get_collection: 
					break;
				case EquipmentProtocol.set_box:
					// set_box sends both the box and the equipment sequence, unlock_box sends only
					// the box, and the reinforce and sell protocols send only the sequence id.
					client.bodyJson["equipment_box_id"] = boxID;
					client.bodyJson["equipment_sequence_id"] = sequenceID;
					break;
				case EquipmentProtocol.reinforce:
					client.bodyJson["equipment_sequence_id"] = sequenceID;
					break;
				case EquipmentProtocol.reinforce_without_fail:
					client.bodyJson["equipment_sequence_id"] = sequenceID;
					break;
				case EquipmentProtocol.unlock_box:
					client.bodyJson["equipment_box_id"] = boxID;
					break;
				case EquipmentProtocol.sell:
					client.bodyJson["equipment_sequence_id"] = sequenceID;
					break;
				default: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.SummonsMaterialProtocol.
//------------------------------------

		public void RequestSummonsMaterial(
			SummonsMaterialProtocol protocol, 
			OnResultCallback callback)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.summons_material,
				protocol.ToString(),
				(int)protocol);
			
			// list is the only protocol handled here, so nothing is added to the body before
			// sending.
			switch(protocol)
			{
				case SummonsMaterialProtocol.list: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.SummonsRecipeProtocol.
//------------------------------------

		public void RequestSummonsRecipe(
			SummonsRecipeProtocol protocol, 
			OnResultCallback callback)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.summons_recipe,
				protocol.ToString(),
				(int)protocol);
			
			switch(protocol)
			{
				case SummonsRecipeProtocol.list: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}

		
//------------------------------------
// ApiRequestManager.EvolutionMaterialProtocol.
//------------------------------------
		
		public void RequestEvolutionMaterial(
			EvolutionMaterialProtocol protocol, 
			OnResultCallback callback)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.evolution_material,
				protocol.ToString(),
				(int)protocol);
			
			switch(protocol)
			{
				case EvolutionMaterialProtocol.list: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
	


//------------------------------------
// ApiRequestManager.CheatItemProtocol.
//------------------------------------

		public void RequestCheatItem(
			CheatItemProtocol protocol, 
			OnResultCallback callback)
		{
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.cheat_item,
				protocol.ToString(),
				(int)protocol);
			
			switch(protocol)
			{
				case CheatItemProtocol.list: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.SummonsProtocol.
//------------------------------------
		
		public void RequestSummons(
			SummonsProtocol protocol, 
			OnResultCallback callback,
			int recipeID = 0,
			int repeatNum = 1)
		{
			
			string protocolName = protocol.ToString();
			// For exec the URL segment is replaced, so the request goes to summons/do.
			// result.protocol still holds exec's int, which is why ParseJsonSummons matches on
			// SummonsProtocol.exec.
			if(protocol == SummonsProtocol.exec)
			{
				// 励磁API
				protocolName = "do";
			}
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.summons,
				protocolName,
				(int)protocol);

			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case SummonsProtocol.exec: 
					// The default of 1 for repeatNum means a caller that omits it runs a single
					// summon with the given recipe.
					client.bodyJson["summons_recipe_id"] = recipeID;
					client.bodyJson["repeat_num"] = repeatNum;
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.FriendProtocol.
//------------------------------------
		
		public void RequestFriend(
			FriendProtocol protocol, 
			OnResultCallback callback,
			int sortID = 0,
			string friendID = null)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.friend,
				protocolName,
				(int)protocol);
			

			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case FriendProtocol.list: 
					// Only list sends a sort id. search, remove and get_info all send the friendID
					// string as friend_id, which is null when the argument is omitted.
					client.bodyJson["sort_id"] = sortID;
					break;
				case FriendProtocol.search: 
					client.bodyJson["friend_id"] = (friendID);
					break;
				case FriendProtocol.remove:
					client.bodyJson["friend_id"] = (friendID);
					break;
				case FriendProtocol.get_info:
					client.bodyJson["friend_id"] = (friendID);
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.FriendRequestProtocol.
//------------------------------------
		
		public void RequestFriendRequest(
			FriendRequestProtocol protocol, 
			OnResultCallback callback,
			int sortID = 0,
			int inputFlag = 0,
			string friendID = null)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.friend_request,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case FriendRequestProtocol.list: 
					// The same inputFlag argument is sent for list and request. approve and reject
					// send only the friend id.
					client.bodyJson["sort_id"] = sortID;
					client.bodyJson["input_flag"] = inputFlag;
					break;
				case FriendRequestProtocol.request: 
					client.bodyJson["friend_id"] = friendID;
					client.bodyJson["input_flag"] = inputFlag;
					break;
				case FriendRequestProtocol.approve:
					client.bodyJson["friend_id"] = friendID;
					break;
				case FriendRequestProtocol.reject:
					client.bodyJson["friend_id"] = friendID;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}


//------------------------------------
// ApiRequestManager.BlockProtocol.
//------------------------------------
		
		public void RequestBlock(
			BlockProtocol protocol, 
			OnResultCallback callback,
			string userID = null,
			int isBlock = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.block,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case BlockProtocol.register: 
					// The userID parameter hides the field of the same name, so block_user_id is
					// the argument passed in, not the logged-in user's id.
					client.bodyJson["block_user_id"] = userID;
					client.bodyJson["block_user_flag"] = isBlock;
					break;
				case BlockProtocol.list: 
					break;
			}
			this.Request(basicRequestData, true);
		}
		
		
//------------------------------------
// ApiRequestManager.QuestProtocol.
//------------------------------------

		public void RequestQuest(
			QuestProtocol protocol, 
			OnResultCallback callback, GameData resultData = null)
		{
			
			string protocolName = protocol.ToString();
			// recoverstamina becomes recoverstamina/update and resurrection becomes continue. Both
			// changes affect only the URL; the stored protocol int keeps the enum value, so
			// ParseJsonQuest still matches on the original names.
			if(protocol == QuestProtocol.recoverstamina)
			{
				// 回復確定API
				protocolName = protocolName +"/update";
			}
			else if(protocol == QuestProtocol.resurrection)
			{
				// 復活API
				// 一部実装と異なる形になるが、これでよいらしい.
				protocolName = "continue";
			}
			
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.quest,
				protocolName,
				(int)protocol);

			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case QuestProtocol.check_stamina:
				{
					// check_stamina, start, end and skip read resultData, so calling them with the
					// default null throws a NullReferenceException before anything is sent.
					client.bodyJson["stage_id"] = resultData.RunGameLoad.StageId;
					client.bodyJson["grade_id"] = resultData.RunGameLoad.StageGrade;
					break;
				}
				case QuestProtocol.start: 
				{
					Data.UserData userData = Data.UserData.Instance;
					client.bodyJson["stage_id"] = resultData.RunGameLoad.StageId;
					// The kickoff character comes from the currently selected character in
					// Data.UserData, not from resultData, while the baton id and revenge_flag are
					// always sent as 0.
					client.bodyJson["kickoff_main_character_id"] = userData.SelectedNyankoData.main_character_id;
					client.bodyJson["baton_main_character_id"] = 0;
					client.bodyJson["mission_id"] = resultData.RunGameLoad.MissionId;
					// The cheat item list goes through a JSON round trip, so it is embedded as a
					// nested JSON array in the body.
					client.bodyJson["cheat_item_id"] = JsonMapper.ToObject(JsonMapper.ToJson(resultData.RunGameLoad.CheatItemList));	// 便宜的にこうしているが、どうしたものか
					client.bodyJson["help_user_id"] = resultData.RunGameLoad.PartnerUserId;
					client.bodyJson["grade_id"] = resultData.RunGameLoad.StageGrade;
					client.bodyJson["revenge_flag"] = 0;
					break;
				}
				case QuestProtocol.recoverstamina: 
					break;
				case QuestProtocol.list_helper:
					break;
				case QuestProtocol.end:
				{
					client.bodyJson["sequence_id"] = resultData.RunGame.SequenceId;
					client.bodyJson["score"] = resultData.RunGame.Score;
					// The distance is cast to int. If Meter holds a fractional value it is
					// truncated toward zero, so 123.9 is sent as 123.
					client.bodyJson["kickoff_main_character_distance"] = (int)resultData.RunGame.Meter;
					client.bodyJson["baton_main_character_distance"] = 0;
					client.bodyJson["money"] = resultData.RunGame.Koban;
					// enemy is embedded as a nested array after the round trip, whereas
					// mission_requirement on the next line is sent as a plain JSON string.
					client.bodyJson["enemy"] = JsonMapper.ToObject(JsonMapper.ToJson(resultData.RunGame.KillBossSequenceIds));	// 便宜的にこうしているが、どうしたものか
					client.bodyJson["mission_requirement"] = JsonMapper.ToJson(resultData.RunGame.MissionDatas);				// このAPIだけ謎にすごい方法でデータ渡してるぞ
					break;
				}
				case QuestProtocol.resurrection:
					break;
				case QuestProtocol.skip:
					client.bodyJson["stage_id"] = resultData.RunGameLoad.StageId;
					break;
				case QuestProtocol.bossevent_list:
					break;
				default: 
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.TerritoryProtocol.
//------------------------------------

		public void RequestTerritory(
			TerritoryProtocol protocol, 
			OnResultCallback callback,
			DataModel.TerritoryPeriod period = DataModel.TerritoryPeriod.Current)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.territory,
				protocolName,
				(int)protocol);

			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case TerritoryProtocol.list: 
					// The period enum is sent as its int value. The default,
					// TerritoryPeriod.Current, applies when the caller passes nothing.
					client.bodyJson["period"] = (int)period;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
	
//------------------------------------
// ApiRequestManager.RankingProtocol.
//------------------------------------

		public void RequestRanking(
			RankingProtocol protocol, 
			OnResultCallback callback, 
			int areaID)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.ranking,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case RankingProtocol.list: 
					// areaID has no default in this method's signature, so every ranking call must
					// name an area.
					client.bodyJson["area_id"] = areaID;
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
		
//------------------------------------
// ApiRequestManager.MissionProtocol.
//------------------------------------
		
		public void RequestMission(
			MissionProtocol protocol, 
			OnResultCallback callback,
			int missionID = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.mission,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case MissionProtocol.list: 
					break;
				case MissionProtocol.set_challenge: 
					client.bodyJson["mission_id"] = missionID;
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.ShopProtocol.
//------------------------------------

		public void RequestShop(
			ShopProtocol protocol, 
			OnResultCallback callback,
			int purchaseItemID = 0,
			string paymentID = null)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.shop,
				protocolName,
				(int)protocol);

			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case ShopProtocol.list: 
					// store_type is sent for all three shop protocols. purchase also carries the
					// payment id, which stays null if the caller omits it.
					client.bodyJson["store_type"] = STORE_TYPE;
					break;
				case ShopProtocol.exchange: 
					client.bodyJson["store_type"] = STORE_TYPE;
					client.bodyJson["purchase_item_id"] = purchaseItemID;
					break;
				case ShopProtocol.purchase: 
					client.bodyJson["store_type"] = STORE_TYPE;
					client.bodyJson["purchase_item_id"] = purchaseItemID;
					client.bodyJson["payment_id"] = paymentID;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.PresentProtocol.
//------------------------------------

		public void RequestPresent(
			PresentProtocol protocol, 
			OnResultCallback callback,
			int presentID_From = 0,
			int presentID_To = 0,
			int presentID = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.present,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case PresentProtocol.list: 
					break;
				case PresentProtocol.take: 
					// take sends a from/to pair of present sequence ids, while give sends a single
					// present id. Unused arguments default to 0.
					client.bodyJson["present_sequence_id_from"] = presentID_From;
					client.bodyJson["present_sequence_id_to"] = presentID_To;
					break;
				case PresentProtocol.give: 
					client.bodyJson["present_id"] = presentID;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
		
//------------------------------------
// ApiRequestManager.SerialProtocol.
//------------------------------------

		public void RequestSerial(
			SerialProtocol protocol, 
			OnResultCallback callback,
			string serialCode = null)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.serial,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case SerialProtocol.input: 
					// A null serialCode is sent as-is when the argument is omitted.
					client.bodyJson["serial_code"] = serialCode;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
//------------------------------------
// ApiRequestManager.LoginBonusProtocol.
//------------------------------------

		public void RequestLoginBonus(
			LoginBonusProtocol protocol, 
			OnResultCallback callback)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.login_bonus,
				protocolName,
				(int)protocol);
			
			switch(protocol)
			{
				case LoginBonusProtocol.list: 
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
//------------------------------------
// ApiRequestManager.InvitationProtocol.
//------------------------------------

		public void RequestInvitation(
			InvitationProtocol protocol, 
			OnResultCallback callback,
			int postType = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.invitation,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case InvitationProtocol.get_url: 
					// postType defaults to 0 when the caller does not pass one.
					client.bodyJson["post_type"] = postType;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}

//------------------------------------
// ApiRequestManager.Info.
//------------------------------------
		
		public void RequestInfo(
			InfoProtocol protocol, 
			OnResultCallback callback, 
			int id = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.information,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case InfoProtocol.list: 
					break;
				case InfoProtocol.detail: 
					// Only detail sends an id. list relies on the prepared URL alone.
					client.bodyJson["id"] = id;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
//------------------------------------
// ApiRequestManager.Help.
//------------------------------------
		
		public void RequestHelp(
			HelpProtocol protocol, 
			OnResultCallback callback, 
			int id = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.help,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case HelpProtocol.list: 
					break;
				case HelpProtocol.detail: 
					// This mirrors RequestInfo: only detail sends an id.
					client.bodyJson["id"] = id;
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}

//------------------------------------
// ApiRequestManager.Download.
//------------------------------------
		
		public void RequestDownload(
			OnResultCallback callback, 
			params DownloadFileset[] filesets)
		{
			
			// The protocol is fixed because download has only the list protocol. It still goes
			// through PrepareRequest so that category and protocol are recorded for
			// ParseJsonDownload.
			DownloadProtocol protocol = DownloadProtocol.list;
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.download,
				protocol.ToString(),
				(int)protocol);

			// Each fileset is turned into its numeric value. Filesets with values 3 and 7 give
			// DownloadPlatformUri + "3-7", and an empty params array gives DownloadPlatformUri
			// alone.
			string[] filenames = new string[filesets.Length];
			for(int i = 0; i < filesets.Length; i++)
			{
				filenames[i] = ((int)filesets[i]).ToString();
			}

			// This replaces the URL that PrepareRequest built from BaseUri, so download requests
			// go to the content URI instead of the API URI.
			basicRequestData.client.Url = 
				this.DownloadPlatformUri + string.Join("-", filenames);
			
			this.Request(basicRequestData, false);
			
		}

//------------------------------------
// ApiRequestManager.Campaign.
//------------------------------------

		public void RequestCampaign(
			CampaignProtocol protocol, 
			OnResultCallback callback)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.campaign,
				protocolName,
				(int)protocol);
			
			switch(protocol)
			{
				// invitation is the only campaign protocol, and it needs no body fields.
				case CampaignProtocol.invitation: 
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}
		
//------------------------------------
// ApiRequestManager.Minigame.
//------------------------------------
		
		public void RequestMinigame(
			MinigameProtocol protocol, 
			OnResultCallback callback,
			int score = 0)
		{
			
			string protocolName = protocol.ToString();
			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.minigame,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case MinigameProtocol.set_score: 
					// set_score sends the score, while get_score sends nothing extra.
					client.bodyJson["score"] = score;
					break;
				case MinigameProtocol.get_score: 
					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
			
		}

		//------------------------------------
		// ApiRequestManager.UtilityProtocol.
		//------------------------------------
		
		public void RequestUtility(
			UtilityProtocol protocol, 
			OnResultCallback callback,
			DataModel.TerritoryPeriod period = DataModel.TerritoryPeriod.Current,
			int areaID = 0,
			int castleID = 0,
			int sortID = 0,
			int inputFlag = 0
			)
		{
			
			string protocolName = protocol.ToString();

			this.PrepareRequest(
				basicRequestData, 
				callback,
				ApiCategory.utility,
				protocolName,
				(int)protocol);
			
			HttpClient client = basicRequestData.client;
			switch(protocol)
			{
				case UtilityProtocol.home_reload:
					// home_reload sends period, area, territory, sort and input flag together.
					// Every argument is already an int apart from period, so the extra casts do
					// not change any value.
					client.bodyJson["period"] = (int)period;
					client.bodyJson["area_id"] = (int)areaID;
					client.bodyJson["territory_id"] = (int)castleID;
					client.bodyJson["sort_id"] = (int)sortID;
					client.bodyJson["input_flag"] = (int)inputFlag;

					break;
				default:
					break;
			}
			this.Request(basicRequestData, true);
		
		}


		
//------------------------------------
// 通信リトライEntry.
//------------------------------------
		public void Retry()
		{
			
			// Resends basicRequestData as it stands, without PrepareRequest. The URL, body,
			// category, protocol and onResult are all those of the last prepared request.
			// LoginFinishCallback uses this after a successful re-login.
			this.Request(basicRequestData, true);
			
		}
		
		/// <summary>
		/// 通信のフィニッシュコールバック.
		/// </summary>
		private void FinishCallback(WWW www)
		{
			
			// The indicator is switched off before parsing, so it goes away even if parsing
			// throws.
			this.SetEnableIndicator(false);

			// The WWW object carries only the response, so category and protocol are copied from
			// the data set that was prepared for this request.
			ApiRequestResult result = new ApiRequestResult();
			result.category = basicRequestData.category;
			result.protocol = basicRequestData.protocol;

			result.status_code = Utils.GetHttpStatusCode(www);
			// An empty body skips parsing, which leaves response_parameter unset. Parse exceptions
			// are logged and swallowed, so the result keeps whatever fields were set before the
			// throw.
			if( !string.IsNullOrEmpty (www.text) ){
				try
				{
					this.ParseJson(result, www.text);
				}
				catch(Exception e)
				{
					Debug.LogException(e);	// デバッグで気づくように、Debug.LogExceptionを使うののが望ましい
				}
			}

			// サーバー時刻をセットしてレスポンスを保持する.
			if (Controller.isExist() && result.server_time != 0)
			{
				// The server time and relogin flag are applied only when a nonzero server_time was
				// parsed and Controller exists.
				Controller.getInstance().SetCurrentServerTime(result.server_time);
				Controller.getInstance().GameData.GameMainLoad.IsRelogin = result.relogin;
			}

			// A failed response with HTTP 403 while the game is on the title triggers a silent
			// re-login. The failed result is parked in tmpResult, onResult is not called now, and
			// LoginFinishCallback later either retries the request or delivers that parked result.
			if( result.IsSucceed() == false && result.status_code == HttpStatusCode.Forbidden
				&& Controller.getInstance().game_flg == Controller.GAME_FLG.TITLE)
			{
				// ログイン状態でなく、ログインに失敗した場合は再ログインを試みる。
				Debug.Log("Login Retry.");
				tmpResult = result;
				this.InnerLoginRequest();
			} else {
				
				// アプリケーションバージョンアップ
				if (!result.IsSucceed() && result.result_code == ApiResultCode.VersionUp)
				{
					// A version-up result is stored as LastResult, but the caller's onResult is
					// not invoked. Control passes to the popup, whose button opens the store page
					// and returns to the error default scene.
					result.IsAppVersionUp = true;
					LastResult = result;
					Debug.Log(string.Format("アプリケーションバージョン不整合。NKDefine.APP_VERSION の値({0})がサーバー側の値と異なっています。", "a.1.1.0"));

					var param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
					param.Title = Data.MasterData.Instance.GetMessagText(256);
					param.Text = Data.MasterData.Instance.GetMessagText(257);
					param.CallbackBtn = () =>
					{
						// 各ストアへ
						Application.OpenURL(NKBDefine.STORE_URL);

						Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();

						// ポップアップ消去
						PopupManager.Instance.HideAll();
					};
					PopupManager.Instance.ShowSwap<Common1ButtonPopup>(param);
					return;
				}
			
				// 成功の場合のみ、データバージョンアップチェック
				int currentSceneId = Array.IndexOf<string>(Controller.SceneNames, Application.loadedLevelName);
				if(result.IsSucceed() && currentSceneId > 7 && currentSceneId != 13 && currentSceneId != 14 &&
					result.response_parameter.data_version != Data.MasterData.Instance.DataVersion)
				{
					// シーン移行時にDataVersionがサーバー側の値と異なっていた場合はデータバージョンアップ.
					result.IsDataVersionUp = true;
					LastResult = result;
					// As with the version-up path, the system error popup replaces the callback:
					// LastResult is set, but onResult is not called.
					SingletonMonoBehaviour<PopupManager>.Instance.SystemErrShow(Controller.getInstance().GetCurrentScene(), Data.MasterData.Instance.GetMessagText(154), Data.MasterData.Instance.GetMessagText(155));
					return;
				}

				// This is the normal path. LastResult is updated before the callback, so code
				// inside the callback can read the result through LastResult as well.
				LastResult = result;
				if (onResult != null)
					onResult(result);
			}
			
		}

		/// <summary>
		/// 通信の破棄用コールバック.
		/// </summary>
		private void DisposeCallback()
		{

			this.SetEnableIndicator(false);

			// A disposed request yields a result with only IsDispose set. Category, protocol and
			// status code are left at their defaults.
			ApiRequestResult result = new ApiRequestResult();
			result.IsDispose = true;
			LastResult = result;
			if (onResult != null)
				onResult(result);
			
		}
		
		/// <summary>
		/// レスポンスをJSONから変換する.
		/// </summary>
		private void ParseJson(ApiRequestResult result, string jsonText)
		{

			// The category parser runs first. If it leaves response_parameter null, for example
			// for UserProtocol.register, which ParseJsonUser has no case for, the body is parsed
			// as plain ApiResponseBase instead.
			if( jsonParsers.ContainsKey(result.category) ){
				jsonParsers[result.category](result, jsonText);
			}

			if (result.response_parameter == null){
				result.response_parameter = JsonMapper.ToObject<ApiResponseBase>(jsonText);
			}

		}
		
		// ユーザ情報のパーサー.
		void ParseJsonUser(ApiRequestResult result, string jsonText)
		{
			switch ((UserProtocol)result.protocol) {
			case UserProtocol.login:
				// Login is the one parse with side effects: it stores the new SessionID and the
				// iOS submitting flag. The inner re-login also parses through here, so the session
				// is refreshed before Retry resends the request.
				UserLoginResponse loginResponse = JsonMapper.ToObject<UserLoginResponse>(jsonText);
				this.SessionID = loginResponse.session_id;
				this.iOSSubmitting = loginResponse.ios_submitting;
				result.response_parameter = new ApiResponseBase(loginResponse);
				break;
			case UserProtocol.get:
				result.response_parameter = JsonMapper.ToObject<UserGetResponse>(jsonText);
				break;
			case UserProtocol.get_setting:
			// get_setting and set_setting share a response type, so both return the full setting
			// object.
			case UserProtocol.set_setting:
				result.response_parameter = JsonMapper.ToObject<UserGetSettingResponse>(jsonText);
				break;
			case UserProtocol.daily_login:
				result.response_parameter = JsonMapper.ToObject<UserDailyLoginResponse>(jsonText);
				break;
			case UserProtocol.set_name:
				result.response_parameter = JsonMapper.ToObject<UserSetNameResponse>(jsonText);
				break;
			case UserProtocol.set_tutorial_progress:
				result.response_parameter = JsonMapper.ToObject<ApiResponseBase>(jsonText);
				break;
			}
		}
		
		// 本能キャラ情報のパーサー.
		void ParseJsonMainCharacter(ApiRequestResult result, string jsonText)
		{
			switch ((MainCharacterProtocol)result.protocol) {
			case MainCharacterProtocol.list:
			case MainCharacterProtocol.set_position:
				// set_position returns the same list type as list, and the four growth-type
				// protocols share the reinforce response type.
				result.response_parameter = JsonMapper.ToObject<MainCharacterListResponse>(jsonText);
				break;
			case MainCharacterProtocol.set_territory:
			case MainCharacterProtocol.reinforce:
			case MainCharacterProtocol.reinforce_skill:
			case MainCharacterProtocol.unlock_level_capacity:
				result.response_parameter = JsonMapper.ToObject<MainCharacterReinforceResponse>(jsonText);
				break;
			case MainCharacterProtocol.evolution:
				result.response_parameter = JsonMapper.ToObject<MainCharacterEvolutionResponse>(jsonText);
				break;
			}
		}
		
		// 支援キャラ情報のパーサー.
		void ParseJsonSupportCharacter(ApiRequestResult result, string jsonText)
		{
			switch ((SupportCharacterProtocol)result.protocol) {
			case SupportCharacterProtocol.list:
			case SupportCharacterProtocol.set_position:
				// set_position shares the list response type; both reinforce variants share one
				// reinforce response type.
				result.response_parameter = JsonMapper.ToObject<SupportCharacterListResponse>(jsonText);
				break;
			case SupportCharacterProtocol.reinforce:
			case SupportCharacterProtocol.reinforce_without_fail:
				result.response_parameter = JsonMapper.ToObject<SupportCharacterReinforceResponse>(jsonText);
				break;
			}
		}
		
		// 装備情報のパーサー.
		void ParseJsonEquipment(ApiRequestResult result, string jsonText)
		{
			switch ((EquipmentProtocol)result.protocol) {
			case EquipmentProtocol.list:
			case EquipmentProtocol.unlock_box:
			case EquipmentProtocol.sell:
				// unlock_box and sell return the full equipment list, the same type as list.
				result.response_parameter = JsonMapper.ToObject<EquipmentListResponse>(jsonText);
				break;
			case EquipmentProtocol.get_collection:
				result.response_parameter = JsonMapper.ToObject<EquipmentGetCollectionResponse>(jsonText);
				break;
			case EquipmentProtocol.set_box:
				result.response_parameter = JsonMapper.ToObject<EquipmentSetBoxResponse>(jsonText);
				break;
			case EquipmentProtocol.reinforce:
			case EquipmentProtocol.reinforce_without_fail:
				result.response_parameter = JsonMapper.ToObject<EquipmentReinforceResponse>(jsonText);
				break;
			}
		}
		
		// 経験値素材情報のパーサー.
		void ParseJsonSummonsMaterial(ApiRequestResult result, string jsonText)
		{
			switch ((SummonsMaterialProtocol)result.protocol) {
			case SummonsMaterialProtocol.list:
				result.response_parameter = JsonMapper.ToObject<SummonsMaterialListResponse>(jsonText);
				break;
			}
		}
		
		// 進化素材情報のパーサー.
		void ParseJsonEvolutionMaterial(ApiRequestResult result, string jsonText)
		{
			switch ((EvolutionMaterialProtocol)result.protocol) {
			case EvolutionMaterialProtocol.list:
				result.response_parameter = JsonMapper.ToObject<EvolutionListResponse>(jsonText);
				break;
			}
		}
		
		// 錬成素材情報のパーサー.
		void ParseJsonSummonsRecipe(ApiRequestResult result, string jsonText)
		{
			switch ((SummonsRecipeProtocol)result.protocol) {
			case SummonsRecipeProtocol.list:
				result.response_parameter = JsonMapper.ToObject<SummonsRecipeListResponse>(jsonText);
				break;
			}
		}
		
		// チートアイテム情報のパーサー.
		void ParseJsonCheatItem(ApiRequestResult result, string jsonText)
		{
			switch ((CheatItemProtocol)result.protocol) {
			case CheatItemProtocol.list:
				result.response_parameter = JsonMapper.ToObject<CheatItemListResponse>(jsonText);
				break;
			}
		}
		
		// 錬成情報のパーサー.
		void ParseJsonSummons(ApiRequestResult result, string jsonText)
		{

			switch ((SummonsProtocol)result.protocol) {
			case SummonsProtocol.exec:
				// SummonsProtocol.exec is the only summons protocol here, and it is matched even
				// though the URL used the segment "do".
				result.response_parameter = JsonMapper.ToObject<SummonsDoResponse>(jsonText);
				break;
			}
		}
		
		// フレンドのパーサー.
		void ParseJsonFriend(ApiRequestResult result, string jsonText)
		{
			switch ((FriendProtocol)result.protocol) {
			case FriendProtocol.list:
				// search, remove and get_info each have their own response type. The list type
				// name is used exactly as declared.
				result.response_parameter = JsonMapper.ToObject<FriendLlistResponse>(jsonText);
				break;
			case FriendProtocol.search:
				result.response_parameter = JsonMapper.ToObject<FriendSearchResponse>(jsonText);
				break;
			case FriendProtocol.remove:
				result.response_parameter = JsonMapper.ToObject<FriendRemoveResponse>(jsonText);
				break;
			case FriendProtocol.get_info:
				result.response_parameter = JsonMapper.ToObject<FriendGetInfoResponse>(jsonText);
				break;
			}
		}
		
		// フレンドリクエストのパーサー.
		void ParseJsonFriendRequest(ApiRequestResult result, string jsonText)
		{
			switch ((FriendRequestProtocol)result.protocol) {
			case FriendRequestProtocol.list:
				result.response_parameter = JsonMapper.ToObject<FriendRequestListResponse>(jsonText);
				break;
			case FriendRequestProtocol.request:
				// request, approve and reject all parse into the same response type.
				result.response_parameter = JsonMapper.ToObject<FriendRequestRequestResponse>(jsonText);
				break;
			case FriendRequestProtocol.approve:
				result.response_parameter = JsonMapper.ToObject<FriendRequestRequestResponse>(jsonText);
				break;
			case FriendRequestProtocol.reject:
				result.response_parameter = JsonMapper.ToObject<FriendRequestRequestResponse>(jsonText);
				break;
			}
		}
		
		// ブロック情報のパーサー.
		void ParseJsonBlock(ApiRequestResult result, string jsonText)
		{
			switch ((BlockProtocol)result.protocol) {
			case BlockProtocol.list:
				result.response_parameter = JsonMapper.ToObject<BlockListResponse>(jsonText);
				break;
			case BlockProtocol.register:
				result.response_parameter = JsonMapper.ToObject<BlockRegisterResponse>(jsonText);
				break;
			}
		}
		
		// クエスト情報のパーサー.
		void ParseJsonQuest(ApiRequestResult result, string jsonText)
		{
			switch ((QuestProtocol)result.protocol) {
			case QuestProtocol.check_stamina:
				result.response_parameter = JsonMapper.ToObject<QuestCheckStaminaResponse>(jsonText);
				break;
			case QuestProtocol.start:
				result.response_parameter = JsonMapper.ToObject<QuestStartResponse>(jsonText);
				break;
			case QuestProtocol.list_helper:
				result.response_parameter = JsonMapper.ToObject<QuestListHelperResponse>(jsonText);
				break;
			case QuestProtocol.end:
				result.response_parameter = JsonMapper.ToObject<QuestEndResponse>(jsonText);
				break;
			case QuestProtocol.recoverstamina:
			case QuestProtocol.resurrection:
			case QuestProtocol.skip:
				// recoverstamina, resurrection and skip all return user data, parsed as
				// UserGetResponse.
				result.response_parameter = JsonMapper.ToObject<UserGetResponse>(jsonText);
				break;
			case QuestProtocol.bossevent_list:
				result.response_parameter = JsonMapper.ToObject<QuestBosseventListResponse>(jsonText);
				break;
			}
		}
		
		// 砦情報のパーサー.
		void ParseJsonTerritory(ApiRequestResult result, string jsonText)
		{
			switch ((TerritoryProtocol)result.protocol) {
			case TerritoryProtocol.list:
				result.response_parameter = JsonMapper.ToObject<TerritoryListResponse>(jsonText);
				break;
			}
		}
		
		// ランキング情報のパーサー.
		void ParseJsonRanking(ApiRequestResult result, string jsonText)
		{
			switch ((RankingProtocol)result.protocol) {
			case RankingProtocol.list:
				result.response_parameter = JsonMapper.ToObject<RankingListResponse>(jsonText);
				break;
			}
		}
		
		// ミッション情報のパーサー.
		void ParseJsonMission(ApiRequestResult result, string jsonText)
		{
			switch ((MissionProtocol)result.protocol) {
			case MissionProtocol.list:
				result.response_parameter = JsonMapper.ToObject<MissionListResponse>(jsonText);
				break;
			case MissionProtocol.set_challenge:
				result.response_parameter = JsonMapper.ToObject<MissionSetChallengeResponse>(jsonText);
				break;
			}
		}
		
		// ショップ情報のパーサー.
		void ParseJsonShop(ApiRequestResult result, string jsonText)
		{
			switch ((ShopProtocol)result.protocol) {
			case ShopProtocol.list:
				result.response_parameter = JsonMapper.ToObject<ShopListResponse>(jsonText);
				break;
			case ShopProtocol.exchange:
				// The Tapjoy report is made here, during parsing, before FinishCallback checks
				// IsSucceed. It runs for every exchange or purchase body that parses.
				result.response_parameter = JsonMapper.ToObject<ShopExchangeResponse>(jsonText);
				// Tapjoyに報告
				SingletonMonoBehaviour<TapjoyController>.Instance.Purcase(TapjoyController.PurcaseType.Exchange
				                                                          , ((ShopExchangeResponse)result.response_parameter).purchase_item);
				break;
			case ShopProtocol.purchase:
				result.response_parameter = JsonMapper.ToObject<ShopPurchaseResponse>(jsonText);
				// Tapjoyに報告
				SingletonMonoBehaviour<TapjoyController>.Instance.Purcase(TapjoyController.PurcaseType.Purchase
				                                                          , ((ShopPurchaseResponse)result.response_parameter).purchase_item);
				break;
			}
		}
		
		// プレゼント情報のパーサー.
		void ParseJsonPresent(ApiRequestResult result, string jsonText)
		{
			switch ((PresentProtocol)result.protocol) {
			case PresentProtocol.list:
				// The present responses use Shop-prefixed types.
				result.response_parameter = JsonMapper.ToObject<ShopPresentListResponse>(jsonText);
				break;
			case PresentProtocol.take:
				result.response_parameter = JsonMapper.ToObject<ShopPresentTakeResponse>(jsonText);
				break;
			case PresentProtocol.give:
				result.response_parameter = JsonMapper.ToObject<ShopPresentGiveResponse>(jsonText);
				break;
			}
		}
		
		// シリアルコードのパーサー.
		void ParseJsonSerial(ApiRequestResult result, string jsonText)
		{
			switch ((SerialProtocol)result.protocol) {
			case SerialProtocol.input:
				result.response_parameter = JsonMapper.ToObject<SerialInputListResponse>(jsonText);
				break;
			}
		}

		// ログインボーナスのパーサー.
		void ParseJsonLoginBonus(ApiRequestResult result, string jsonText)
		{
			switch ((LoginBonusProtocol)result.protocol) {
			case LoginBonusProtocol.list:
				result.response_parameter = JsonMapper.ToObject<LoginBonusListResponse>(jsonText);
				break;
			}
		}
		
		// 招待のパーサー.
		void ParseJsonInvitation(ApiRequestResult result, string jsonText)
		{
			switch ((InvitationProtocol)result.protocol) {
			case InvitationProtocol.get_url:
				result.response_parameter = JsonMapper.ToObject<InvitationGetUrlResponse>(jsonText);
				break;
			}
		}
		
		// インフォメーションのパーサー.
		void ParseJsonInfo(ApiRequestResult result, string jsonText)
		{
			switch ((InfoProtocol)result.protocol) {
			case InfoProtocol.list:
				result.response_parameter = JsonMapper.ToObject<InfoListResponse>(jsonText);
				break;
			case InfoProtocol.detail:
				result.response_parameter = JsonMapper.ToObject<InfoDetailResponse>(jsonText);
				break;
			}
		}
		
		// ヘルプのパーサー.
		void ParseJsonHelp(ApiRequestResult result, string jsonText)
		{
			switch ((HelpProtocol)result.protocol) {
			case HelpProtocol.list:
				result.response_parameter = JsonMapper.ToObject<HelpListResponse>(jsonText);
				break;
			case HelpProtocol.detail:
				result.response_parameter = JsonMapper.ToObject<HelpDetailResponse>(jsonText);
				break;
			}
		}

		// ダウンロード対象のJSON群取得のパーサー.
		void ParseJsonDownload(ApiRequestResult result, string jsonText)
		{
			switch ((DownloadProtocol)result.protocol) {
			case DownloadProtocol.list:
				result.response_parameter = JsonMapper.ToObject<DownloadResponse>(jsonText);
				break;
			}
		}
		
		
		// キャンペーンメッセージのパーサー.
		void ParseJsonCampaign(ApiRequestResult result, string jsonText)
		{
			switch ((CampaignProtocol)result.protocol) {
			case CampaignProtocol.invitation:
				result.response_parameter = JsonMapper.ToObject<CampaignInvitationResponse>(jsonText);
				break;
			}
		}
		
		// (特攻機能専用プロトコル)ミニゲームのパーサー.
		void ParseJsonMinigame(ApiRequestResult result, string jsonText)
		{
			switch ((MinigameProtocol)result.protocol) {
			case MinigameProtocol.set_score:
				result.response_parameter = JsonMapper.ToObject<MinigameSetScoreResponse>(jsonText);
				break;
			case MinigameProtocol.get_score:
				result.response_parameter = JsonMapper.ToObject<MinigameGetScoreResponse>(jsonText);
				break;
			}
		}

		// 便利機能群のパーサー.
		void ParseJsonUtility(ApiRequestResult result, string jsonText)
		{
			switch ((UtilityProtocol)result.protocol) {
			case UtilityProtocol.home_reload:
				result.response_parameter = JsonMapper.ToObject<UtilityHomeReloadResponse>(jsonText);
				break;
			}
		}

		// ログイン用の体のデータをセットする.
		private void SetLoginRequestparameter(RequestDataSet dataSet){

			// Must be called after PrepareRequest, because PrepareRequest sets isSessionID to true
			// and this helper has to clear it again. The fields match those sent for
			// UserProtocol.login in RequestUser.
			dataSet.client.bodyJson["melrator_id"] = userID;
			dataSet.client.bodyJson["store_type"] = STORE_TYPE;
			dataSet.isSessionID = false;

		}

		// 内部のログインリクエストを行う.
		private void InnerLoginRequest(){
			
			UserProtocol protocol = UserProtocol.login;
			// Passing the current onResult makes PrepareRequest assign it back to itself, so the
			// original caller's callback survives. Using loginRequestData leaves basicRequestData
			// untouched for Retry.
			this.PrepareRequest(
				loginRequestData, 
				onResult,
				ApiCategory.user,
				protocol.ToString(),
				(int)protocol);

			this.SetLoginRequestparameter(loginRequestData);

			this.Request(
				loginRequestData,
				true);

		}

		/// <summary>
		/// Logins the finish callback.
		/// </summary>
		/// <param name="www">Www.</param>
		private void LoginFinishCallback(WWW www)
		{
			
			// The indicator is not touched here. It was already hidden in FinishCallback, and
			// Retry goes on to call Request on the basic data set again.
			ApiRequestResult result = new ApiRequestResult();
			result.category = loginRequestData.category;
			result.protocol = loginRequestData.protocol;
			
			result.status_code = Utils.GetHttpStatusCode(www);
			// Unlike FinishCallback, the body is parsed without an empty check. Any exception is
			// logged, and result then decides between retry and failure.
			try
			{
				this.ParseJson(result, www.text);
			}
			catch(Exception e)
			{
				Debug.LogException(e);	// デバッグで気づくように、Debug.LogExceptionを使うののが望ましい
			}
			
			if( result.IsSucceed() ){
				// On a successful re-login the original request is resent with its original
				// callback still in onResult.
				this.Retry();
			} else {
				// 再ログインに失敗したら、元の処理に失敗したコールバック結果を返す.
				LastResult = tmpResult;
				if (onResult != null)
					onResult(tmpResult);
			}
			
		}

		/// <summary>
		/// Logins the dispose callback.
		/// </summary>
		private void LoginDisposeCallback()
		{
			// Dispose of the login client is reported to the caller in the same way as dispose of
			// the basic client.
			DisposeCallback();
		}

		#endregion
		
		#region 通信系汎用メソッド.
		/// <summary>
		/// リクエストの切り替え準備.
		/// </summary>
		void PrepareRequest(RequestDataSet dataSet, OnResultCallback callback, ApiCategory category, string protocol, int protocolInt)
		{
			// There is a single callback slot. Preparing a new request replaces the callback of
			// any request still pending.
			onResult = callback;
			dataSet.client.Reset();
			// The URL is BaseUri + category + "/" + protocol, so a friend list request goes to
			// BaseUri + "friend/list". RequestDownload overwrites this URL afterwards.
			dataSet.client.Url = this.BaseUri + category.ToString() + "/" + protocol;
			// Every request sends the session by default. Register and login clear the flag after
			// this call.
			dataSet.isSessionID = true;
			// Category, Protocolをセットしておく.
			dataSet.category = category;
			dataSet.protocol = protocolInt;
		}
		
		/// <summary>
		/// リクエストを実行する.
		/// </summary>
		private void Request(RequestDataSet dataSet, bool isCommonBody = true)
		{

			// Sending is handed to HttpClientAlternative.Request along with the whole data set,
			// and the result it returns goes to the current callback.
			ApiRequestResult failedResult = HttpClientAlternative.Request(dataSet);
			
			// 通信に失敗したときは、コールバックを実行する.
			if( onResult != null ){
				onResult(failedResult);
			}
		}
		
		// リクエストの共通属性の作成.
		private void CreateCommonRequestBody(HttpClient client)
		{			
			// Builds the fields common to every request body: the API version, the client time
			// from Controller, an app version literal and the master data version.
			client.bodyJson["api_version"] = API_VERSION;
			client.bodyJson["client_time"] = Controller.getInstance().CurrentUnixTime; 
			client.bodyJson["app_version"] = "a.1.1.0";
			client.bodyJson["data_version"] = Data.MasterData.Instance.DataVersion;
		}
		
		// HTTPのカスタムヘッダを作成する.
		private void CreateCommonRequestHeader(HttpClient client, bool isSessionID)
		{
			
			client.headers.Clear();
			
			// リクエスト内容（body）のハッシュ値．
			// ハッシュ生成に使用するアルゴリズムはBlake2bを用い，Saltは、仕様書準拠の文字列を使用する。
			string requestBufferStr = JsonMapper.ToJson(client.bodyJson);
			Blake2Sharp.Blake2BConfig blake2b_config = new Blake2Sharp.Blake2BConfig();
			blake2b_config.Key = System.Text.Encoding.Default.GetBytes(BLAKE2_SALT);
			byte[] requestBuffer = System.Text.Encoding.Default.GetBytes(requestBufferStr);
			byte[] requestBufferHash = Blake2Sharp.Blake2B.ComputeHash(requestBuffer, blake2b_config);
			string hash = "";
			foreach( byte b in requestBufferHash ){
				hash += b.ToString("x2");
			}
			client.headers.Add("Content-Type", "application/json; charset=UTF-8"); 
			client.headers.Add("Request-Hash", hash);
			if(isSessionID) client.headers.Add("Session-Id", this.SessionID);
			
		}
		#endregion
		
		
		/// <summary>
		/// インディケーターの表示状況の制御.
		/// </summary>
		public void SetEnableIndicator(bool enable)
		{
			// Turning the indicator on is immediate; turning it off passes 0.3f to SetDisable.
			if( enable ){
				indicator.SetEnable();
			} else {
				indicator.SetDisable(0.3f);
			}
		}
		
		/// <summary>
		/// リクエストを中止して削除する.
		/// </summary>
		public void Dispose()
		{
			// Only the basic client is disposed here. DisposeCallback is the handler wired to this
			// client's OnDispose event.
			basicRequestData.client.Dispose();
		}
		
		
	}
}
