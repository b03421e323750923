/*
 * Sends one API request through ApiRequestManager each time Space is pressed. The inspector picks
 * a category and, for that category, which protocol to call. test maps the category to the
 * matching Request method with fixed arguments. Every request reports to OnConnectionEnd_Test,
 * which only logs.
 */
using UnityEngine;
using Network.Api.DataModel;

namespace Network.Api
{
	public class ApiCheck : MonoBehaviour
	{
		/// <summary>
		/// Each member selects one case in test, paired with the protocol field of the same name;
		/// terrirory uses the territory field.
		/// </summary>
		private enum TestState
		{
			user,
			chara,
			spchara,
			equip,
			summonmat,
			summonrec,
			cheatitem,
			summon,
			friend,
			friendreq,
			block,
			quest,
			terrirory,
			rank,
			mission,
			shop,
			present,
			serial,
			login,
			invite
		}
		
		
		[SerializeField]
		TestState category;
		
		/// <summary>
		/// Only the field belonging to the selected category is read by test; the others are
		/// ignored for that press.
		/// </summary>
		[SerializeField]
		UserProtocol user;
		[SerializeField]
		MainCharacterProtocol chara;
		[SerializeField]
		SupportCharacterProtocol spchara;
		[SerializeField]
		EquipmentProtocol equip;
		[SerializeField]
		SummonsMaterialProtocol summonmat;
		[SerializeField]
		SummonsRecipeProtocol summonrec;
		[SerializeField]
		CheatItemProtocol cheatitem;
		[SerializeField]
		SummonsProtocol summon;
		[SerializeField]
		FriendProtocol friend;
		[SerializeField]
		FriendRequestProtocol friendreq;
		/// <summary>
		/// The only protocol field given an explicit initial value; the rest start at their type's
		/// default.
		/// </summary>
		[SerializeField]
		BlockProtocol block = BlockProtocol.register;
		[SerializeField]
		QuestProtocol quest;
		[SerializeField]
		TerritoryProtocol territory;
		[SerializeField]
		RankingProtocol rank;
		[SerializeField]
		MissionProtocol mission;
		[SerializeField]
		ShopProtocol shop;
		[SerializeField]
		PresentProtocol present;
		[SerializeField]
		SerialProtocol serial;
		[SerializeField]
		LoginBonusProtocol login;
		[SerializeField]
		InvitationProtocol invite;
		
				
		
		/// <summary>
		/// Receives every test response but only logs a fixed line; the result itself is not
		/// inspected.
		/// </summary>
		private void OnConnectionEnd_Test(ApiRequestResult result)
		{
			Debug.Log("message recieved already");
		}

		
		
		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void Update ()
		{
			// One request per key press; holding Space does not repeat it.
			if (Input.GetKeyDown(KeyCode.Space)) {
				test();	
			}
		}
		
		
		
		private void test()
		{
			// Built fresh on every press and passed only to the quest and user requests.
			GameData gamedata = new GameData();
			UserSetting usersetting = new UserSetting();
			Debug.Log("Set message");
			// The case arguments are fixed literals, mostly zeros, so every press in one category
			// sends the same request.
			switch (category)
			{
			case TestState.user:
				ApiRequestManager.Instance.RequestUser(user, this.OnConnectionEnd_Test, "test", usersetting, 0);
				break;
			case TestState.chara:
				ApiRequestManager.Instance.RequestMainCharacter(chara, this.OnConnectionEnd_Test, 0, 0, 0);
				break;
			case TestState.spchara:
				ApiRequestManager.Instance.RequestSupportCharacter(spchara, this.OnConnectionEnd_Test, 0);
				break;
			case TestState.equip:
				ApiRequestManager.Instance.RequestEquipment(equip, this.OnConnectionEnd_Test, 0, 0);
				break;
			case TestState.summonmat:
				ApiRequestManager.Instance.RequestSummonsMaterial(summonmat, this.OnConnectionEnd_Test);
				break;
			case TestState.summonrec:
				ApiRequestManager.Instance.RequestSummonsRecipe(summonrec, this.OnConnectionEnd_Test);
				break;
			case TestState.cheatitem:
				ApiRequestManager.Instance.RequestCheatItem(cheatitem, this.OnConnectionEnd_Test);
				break;	
			case TestState.summon:
				ApiRequestManager.Instance.RequestSummons(summon, this.OnConnectionEnd_Test, 0, 1);
				break;
			case TestState.friend:
				ApiRequestManager.Instance.RequestFriend(friend, this.OnConnectionEnd_Test, 0, "0");
				break;
			case TestState.friendreq:
				ApiRequestManager.Instance.RequestFriendRequest(friendreq, this.OnConnectionEnd_Test, 0, 0, "0");
				break;
			case TestState.block:
				ApiRequestManager.Instance.RequestBlock(block, this.OnConnectionEnd_Test, "0", 0);
				break;
			case TestState.quest:
				ApiRequestManager.Instance.RequestQuest(quest, this.OnConnectionEnd_Test, gamedata);
				break;
			case TestState.terrirory:
				ApiRequestManager.Instance.RequestTerritory(territory, this.OnConnectionEnd_Test, TerritoryPeriod.Current);
				break;
			case TestState.rank:
				ApiRequestManager.Instance.RequestRanking(rank, this.OnConnectionEnd_Test, 0);
				break;
			case TestState.mission:
				ApiRequestManager.Instance.RequestMission(mission, this.OnConnectionEnd_Test, 0);
				break;
			case TestState.shop:
				ApiRequestManager.Instance.RequestShop(shop, this.OnConnectionEnd_Test, 0, "0");
				break;
			case TestState.present:
				ApiRequestManager.Instance.RequestPresent(present, this.OnConnectionEnd_Test, 0, 1, 0);
				break;
			case TestState.serial:
				ApiRequestManager.Instance.RequestSerial(serial, this.OnConnectionEnd_Test, "00100101");
				break;
			case TestState.login:
				ApiRequestManager.Instance.RequestLoginBonus(login, this.OnConnectionEnd_Test);
				break;
			case TestState.invite:
				ApiRequestManager.Instance.RequestInvitation(invite, this.OnConnectionEnd_Test, 0);
				break;
			// Reached only when category holds a value outside the enum's members.
			default:
				Debug.Log("no sellection");
				break;
			}
		}
		
	}
}
