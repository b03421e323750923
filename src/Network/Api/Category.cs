/*
 * Names the server API categories in ApiCategory and, for each one, the operations in a matching
 * *Protocol enum, such as InfoProtocol for information. Every member takes an implicit value
 * counting from 0 in declared order, so inserting or reordering members shifts the numbers of
 * those after them. Member names are lowercase with underscores, and an enum's ToString returns
 * them exactly as written, so renaming one changes any text built from it.
 */
namespace Network.Api
{
    /// <summary>
    /// API種別（カテゴリー名）.
    /// </summary>
    public enum ApiCategory
    {
        /// <summary>
        /// taikyoku_basic
        /// </summary>
        user,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        main_character,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        support_character,

        /// <summary>
        /// taikyoku_equipment
        /// </summary>
        equipment,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        summons_material,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        summons_recipe,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        evolution_material,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        cheat_item,

        /// <summary>
        /// taikyoku_nyanko
        /// </summary>
        summons,

        /// <summary>
        /// taikyoku_friend
        /// </summary>
        friend,

        /// <summary>
        /// taikyoku_friend
        /// </summary>
        friend_request,

        /// <summary>
        /// taikyoku_friend
        /// </summary>
        block,

        /// <summary>
        /// taikyoku_BOSS
        /// </summary>
        quest,

        /// <summary>
        /// taikyoku_BOSS
        /// </summary>
        territory,

        /// <summary>
        /// ranking
        /// </summary>
        ranking,

        /// <summary>
        /// mission
        /// </summary>
        mission,

        /// <summary>
        /// taikyoku_shop
        /// </summary>
        shop,

        /// <summary>
        /// present
        /// </summary>
        present,

        /// <summary>
        /// serial
        /// </summary>
        serial,

        /// <summary>
        /// login_bonus
        /// </summary>
        login_bonus,

        /// <summary>
        /// invitation
        /// </summary>
        invitation,

        /// <summary>
        /// information
        /// </summary>
        information,

        /// <summary>
        /// help
        /// </summary>
        help,

        /// <summary>
        /// download
        /// </summary>
        download,

        /// <summary>
        /// campaign
        /// </summary>
        campaign,
		
		/// <summary>
		/// minigame
		/// </summary>
		minigame,

        /// <summary>
        /// utility_server
        /// </summary>
        utility,
    }


    /// <summary>
    /// API通信の実行タイプ
    /// </summary>
    public enum BlockProtocol
    {
        /// <summary>
        /// Values follow declared order: list is 0 and register is 1.
        /// </summary>
        list,
        register,
    }

    /// <summary>
    /// Its only member, invitation, is 0; this is a different enum from InvitationProtocol, whose
    /// get_url is also 0.
    /// </summary>
    public enum CampaignProtocol
    {
        invitation,
    }

    /// <summary>
    /// As in DownloadProtocol, EvolutionMaterialProtocol and the other enums whose only member is
    /// list, list here is 0.
    /// </summary>
    public enum CheatItemProtocol
    {
        list,
    }

    public enum DownloadProtocol
    {
        list,
    }

    /// <summary>
    /// Seven operations valued 0 to 6: reinforce is 3, after list, get_collection and set_box, and
    /// sell is 6.
    /// </summary>
    public enum EquipmentProtocol
    {
        list,
        get_collection,
        set_box,
        reinforce,
        reinforce_without_fail,
        unlock_box,
        sell,
    }

    public enum EvolutionMaterialProtocol
    {
        list,
    }

    public enum FriendProtocol
    {
        list,
        remove,
        get_info,
        search,
    }

    /// <summary>
    /// request is 1 here while FriendProtocol has remove at 1, so a bare number does not identify
    /// an operation without its enum.
    /// </summary>
    public enum FriendRequestProtocol
    {
        list,
        request,
        approve,
        reject,
    }

    public enum HelpProtocol
    {
        list,
        detail,
    }

    /// <summary>
    /// Pairs with ApiCategory.information despite the shorter type name; list is 0 and detail is 1,
    /// as in HelpProtocol.
    /// </summary>
    public enum InfoProtocol
    {
        list,
        detail,
    }

    public enum InvitationProtocol
    {
        get_url,
    }

    public enum LoginBonusProtocol
    {
        list,
    }

    /// <summary>
    /// set_territory, at 2, appears only here; SupportCharacterProtocol shares list and
    /// set_position but not it.
    /// </summary>
    public enum MainCharacterProtocol
    {
        list,
        set_position,
        set_territory,
        reinforce,
        reinforce_skill,
        unlock_level_capacity,
        evolution,
    }

    public enum MinigameProtocol
    {
        get_score,
        set_score,
    }

    public enum MissionProtocol
    {
        list,
        set_challenge,
    }

    public enum PresentProtocol
    {
        list,
        take,
        give,
    }

    /// <summary>
    /// Eight operations from check_stamina at 0 to bossevent_list at 7; recoverstamina has no
    /// underscore, so its ToString text has none either.
    /// </summary>
    public enum QuestProtocol
    {
        check_stamina,
        start,
        recoverstamina,
        list_helper,
        end,
        resurrection,
        skip,
        bossevent_list,
    }

    public enum RankingProtocol
    {
        list,
    }

    public enum SerialProtocol
    {
        input,
    }

    /// <summary>
    /// list is 0, exchange is 1 and purchase is 2.
    /// </summary>
    public enum ShopProtocol
    {
        list,
        exchange,
        purchase,
    }

    public enum SummonsMaterialProtocol
    {
        list,
    }

    public enum SummonsProtocol
    {
        exec,
    }

    public enum SummonsRecipeProtocol
    {
        list,
    }

    /// <summary>
    /// reinforce_without_fail is 3 here but 4 in EquipmentProtocol, since each enum counts from 0
    /// on its own.
    /// </summary>
    public enum SupportCharacterProtocol
    {
        list,
        set_position,
        reinforce,
        reinforce_without_fail,
    }

    public enum TerritoryProtocol
    {
        list,
    }

    /// <summary>
    /// Eight operations, from register at 0 through daily_login at 7.
    /// </summary>
    public enum UserProtocol
    {
        register,
        login,
        get,
        set_name,
        get_setting,
        set_setting,
        set_tutorial_progress,
        daily_login,
    }

    /// <summary>
    /// Its only member, home_reload, is 0 and pairs with ApiCategory.utility.
    /// </summary>
    public enum UtilityProtocol
    {
        home_reload,
    }
}
