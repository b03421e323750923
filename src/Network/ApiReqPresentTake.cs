/*
 * Claims presents in a sequence-id range, then counts how many were taken. It does this by
 * comparing the stored present list with the list the server returns. Rewards reported in
 * overlap_reward are collected into OverlapDatas. The count depends on
 * Data.UserData.Instance.Present.dataList still holding the list from before the take, so that
 * list must not be refreshed before DoSuccess runs.
 */
using System.Collections.Generic;
using Network.Api.DataModel;
using UnityEngine;

namespace Network
{
	public class ApiReqPresentTake : ApiReqBase
	{
		public ApiReqPresentTake()
		{
		}
		// Apiで保持する値 =========>
		public int PresentSequenceIdFrom { get; set; }
		/// <summary>
		/// From and To are sent as given; this code sets no rule on their order.
		/// </summary>
		public int PresentSequenceIdTo { get; set; }
		/// <summary>
		/// Only DoSuccess sets this value, and it recounts from zero on each successful reply.
		/// </summary>
		public int TakeNum { get; private set; }
		/// <summary>
		/// This list is never cleared here, so reusing one instance for a second take appends to
		/// the entries of the first.
		/// </summary>
		public List<Network.Api.DataModel.Reward> OverlapDatas = new List<Network.Api.DataModel.Reward>(); // 受け取り時に超えて捨てたアイテム
		// <================= Apiで保持する値

		protected override void DoRequest()
		{
			Network.Api.ApiRequestManager.Instance.RequestPresent(Network.Api.PresentProtocol.take, BaseResultCall
				, this.PresentSequenceIdFrom
				, this.PresentSequenceIdTo
				, 0
				);
		}

		protected override void DoSuccess()
		{
			var result = ResultData.response_parameter as Network.Api.Response.ShopPresentTakeResponse;
			if (result != null)
			{
				TakeNum = 0;
				// Counts stored presents whose sequence id is absent from the returned list. For
				// example, stored ids 1, 2, 3 and returned id 3 give a TakeNum of 2. The stored
				// list itself is not updated here.
				foreach (var userPresent in Data.UserData.Instance.Present.dataList)
				{
					bool flag = true;
					foreach (var newPresent in result.present)
					{
						if (userPresent.present_sequence_id == newPresent.present_sequence_id)
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						TakeNum++;
					}
				}
				// Null entries are skipped, so OverlapDatas never gains a null from this loop.
				if (result.overlap_reward != null)
				{
					foreach (var reward in result.overlap_reward)
					{
						if (reward != null)
						{
							OverlapDatas.Add(reward);
						}
					}
				}
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/present/take") as TextAsset;
			if (txtAsset == null)
			{
				Debug.LogError("not file TestData/api/present/take");
			}
			var jsonReader = new LitJson.JsonReader(txtAsset.text);
			var response = new Network.Api.Response.ShopPresentTakeResponse();
			response.result_code = Network.Api.ApiResultCode.Ok;
			this.ResultData.response_parameter = response;

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				// Emulation fills only present, so overlap_reward stays unset and the null check
				// in DoSuccess skips it.
				if (((string)jsonReader.Value) == "present") response.present = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<Network.Api.DataModel.Present>>(jsonReader);
			}

			this.DoSuccess();
		}
	}
}
