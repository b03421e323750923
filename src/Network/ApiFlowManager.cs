/*
 * A single queue, persisted across scenes, through which API requests run one at a time. PushApi
 * and PushMaxPriorityApi append a request in the Wait state. Each frame, Update advances only the
 * head of the list. Wait sends the request, or starts an emulated reply; End removes the request
 * and calls its success or failure handler; any other state polls the last result and drops the
 * head on a version-up result. Requests set their own End state once a reply arrives; emulated
 * ones get it from EmulationResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Api;

namespace Network
{
    //Api通信の制御を管理するマネージャ
    //プログラム全体で常駐する
    public class ApiFlowManager : SingletonMonoBehaviour<ApiFlowManager>
    {
        /// <summary>
        /// Always false, and the setter ignores its value, so emulation depends only on each
        /// request's own IsEmulation.
        /// </summary>
        public bool IsEmulation{ get{ return false; } set{} }
        /// <summary>
        /// Overwritten by every PushApi call, so it holds the flag from the most recent push.
        /// PushMaxPriorityApi leaves it unchanged.
        /// </summary>
        public bool IsEnabledErrorDialog { get; private set; }

        //通信のキューのリスト
        List<ApiReqBase> apiReqestList = new List<ApiReqBase>();

        protected override void LateAwake()
        {
            // The queue is emptied at startup, and DontDestroyOnLoad keeps pending requests alive
            // through scene loads.
            apiReqestList.Clear();
            //シーンをまたいでも常駐して動作する
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// APIを生成する
        /// </summary>
        public Type CreateApi<Type>() where Type : ApiReqBase, new()
        {

            // Only constructs the request; it runs only after being passed to PushApi or
            // PushMaxPriorityApi.
            Type api = new Type();
            return api;
        }

        /// <summary>
        /// APIのキューの数を取得
        /// </summary>
        public int ApiQueueCount()
        {
            return apiReqestList.Count;
        }

        /// <summary>
        /// APIをリクエストのキューに積む
        /// </summary>
        /// <param name="api">Api.</param>
        public void PushApi(ApiReqBase api, bool errorEnabled = true)
        {
            IsEnabledErrorDialog = errorEnabled;
            api.ApiState = ApiReqBase.eState.Wait;
            apiReqestList.Add(api);
        }

        /// <summary>
        /// APIをキューに登録する
        /// </summary>
        /// <param name="api">Api.</param>
        public void PushMaxPriorityApi(ApiReqBase api)
        {
            // Appends to the end of the list, the same as PushApi, without changing
            // IsEnabledErrorDialog.
            api.ApiState = ApiReqBase.eState.Wait;
            apiReqestList.Add(api);
        }

        /// <summary>
        /// Advances at most one state step of the head request per frame.
        /// </summary>
        void Update()
        {
            //APIのリクエストキューにAPIがあるなら処理する
            if (apiReqestList.Count > 0)
            {
                ApiReqBase api = apiReqestList[0];

                switch (api.ApiState)
                {
                    case ApiReqBase.eState.Wait:
                        // Moving to Doing before sending keeps the request from being sent again
                        // on later frames while its reply is pending.
                        api.ApiState = ApiReqBase.eState.Doing;
                        if (api.IsEmulation || this.IsEmulation)
                        {
                            //エミュレート用のシミュレートAPI処理
                            StartCoroutine(EmulationResult(api));
                        }
                        else
                        {
                            api.ApiState = ApiReqBase.eState.Doing;
                            api.Request();
                        }
                        break;
                    case ApiReqBase.eState.End:
                        // The request leaves the queue before its handler runs, so an API pushed
                        // from Success or Failed lines up behind the remaining requests.
                        apiReqestList.Remove(api);
                        if (api.IsEmulation || this.IsEmulation)
                        {
                            // For emulated requests, any nonzero EmulationApiResultCode is treated
                            // as a failure.
                            if (api.EmulationApiResultCode != 0)
                            {
                                api.FailedEmulation();
                            }
                            else
                            {
                                //エミュレート用の成功を呼ぶ
                                api.SuccessEmulation();
                            }
                        }
                        else
                        {
                            if (api.ResultData.IsSucceed())
                            {
                                api.Success();
                            }
                            else
                            {
                                api.Failed();
                            }
                        }
                        break;
                    default:
                        // Any state other than Wait and End, usually Doing, checks the last
                        // result. The head is dropped, without Success or Failed, on a failed
                        // result needing an app version update or a succeeded result with a data
                        // version update; otherwise it stays and is checked again next frame.
                        var res = ApiRequestManager.Instance.LastResult;

                        if (!res.IsSucceed() && res.IsAppVersionUp)
                        {
                            apiReqestList.Remove(api);
                        }

                        if (res.IsSucceed() && res.IsDataVersionUp)
                        {
                            apiReqestList.Remove(api);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// API結果のエミュレーション
        /// 結果を待機時間後受け取る
        /// </summary>
        IEnumerator EmulationResult(ApiReqBase api)
        {
            // The emulated reply arrives 0.3 seconds later by moving the request to End, which
            // Update then handles.
            yield return new WaitForSeconds(0.3f);
            api.ApiState = ApiReqBase.eState.End;
        }
    }
}
