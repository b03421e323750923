/*
 * Fetches territories for a period and applies them through Setup, which the home reload request
 * also calls directly with its own data. Entries whose id exists in master data are appended to
 * TerritoryList, and for the current period the user's territory store is cleared and refilled.
 * Unknown ids are logged and skipped.
 */
using System.Collections.Generic;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;

namespace Network
{
	/// <summary>
	/// [API] 陣地一覧取得
	/// </summary>
	public class ApiReqTerritoryList : ApiReqBase
	{
		//-----------------------------------------------------------

		/// <summary>
		/// 今週or先週
		/// </summary>
		public TerritoryPeriod Period { get; set; }

		//-----------------------------------------------------------

		public List<Network.Api.DataModel.Territory> TerritoryList;

		//-----------------------------------------------------------

		public ApiReqTerritoryList() : base() {
			this.Period = TerritoryPeriod.Current;
			// TerritoryList is only ever appended to, so reusing one instance for several calls
			// accumulates entries.
			this.TerritoryList = new List<Network.Api.DataModel.Territory>();
		}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestTerritory(
					TerritoryProtocol.list,
					BaseResultCall,
					Period
			);
		}

		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as TerritoryListResponse;
			Setup( responseData );
		}

		public void Setup( Network.Api.Response.TerritoryListResponse obj )
		{
			Buff.TerritoryBuff territory = SingletonBase<Data.UserData>.Instance.Territory;
			Buff.TerritoryBuff last = territory;
			Network.Api.DataModel.Territory last_data = null;
			// Any other period leaves the user's store untouched and only fills TerritoryList.
			if ( Period == TerritoryPeriod.Current )
			{
				territory.Clear();
			}
			if ( obj != null )
			{
				foreach ( var info in obj.territory )
				{
					if ( SingletonBase<Data.MasterData>.Instance.TerritoriesDatas.ContainsKey( info.territory_id ) )
					{
						last_data = last.GetData( info.territory_id );
						// A stored status 2 overrides an incoming status 1. The incoming object
						// itself is changed, so both the store and TerritoryList see status 2.
						if ( last_data != null && last_data.status == 2 && info.status == 1 )
						{
							info.status = 2;	// 他で先制占領されていたことを確認する
						}

						if ( Period == TerritoryPeriod.Current ) {
							territory.SetData( info );
						}
						TerritoryList.Add(info);
					}
					else
					{
						UnityEngine.Debug.LogWarning( string.Format( "Unknown Territory ID :{0}", info.territory_id ) );
					}
				}
			}
		}

		protected override void DoFailed()
		{
			// 失敗し何もしない
		}
	}
}
