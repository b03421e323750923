/*
 * Sends one friend request to the helper user of a finished quest and shows its outcome, as a step
 * machine that the owner must poll through Update until IsEnd becomes true. Update sends the
 * request once and then idles in ConnectionWait until OnConnectionResult stores the result and
 * advances the step. On success or a result-code error, a one-button popup appears, and its OK
 * handler hides it and sets IsEnd. On a connection error, the system error popup appears and IsEnd
 * is set at once.
 */
using UnityEngine;

using Network;
using Network.Api;
using Network.Api.Response;

public class FriendRequestUpdater
{
    //----------------------------------------------------
    private enum ConnectionStep
    {
        /// <summary>
        /// NextStep increments the stored int, so this declaration order is the order of the flow;
        /// reordering members changes the sequence.
        /// </summary>
        Start = 0,
        ConnectionStart,
        ConnectionWait,
        ConnectionEnd,
        ResultCodeError,
        ConnectionError,
        End,
    }

    //----------------------------------------------------
    public FriendRequestUpdater( QuestEndResponse questResult )
    {
        QuestResult = questResult;
    }

    public void Update()
    {
        switch( (ConnectionStep)FriendConnectionStep )
        {
        case ConnectionStep.Start:
            IsEnd = false;
            NextStep();
            break;
        
        case ConnectionStep.ConnectionStart:
            // The step advances right after sending, so the request goes out only once; the
            // callback later moves ConnectionWait on to ConnectionEnd.
            SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestFriendRequest( FriendRequestProtocol.request, OnConnectionResult, 0, 0, QuestResult.help_user.display_id );
            NextStep();
            break;
        
        // Nothing happens here until OnConnectionResult runs and bumps the step.
        case ConnectionStep.ConnectionWait:
            break;

        case ConnectionStep.ConnectionEnd:
            if ( ApiResult.IsSucceed() ) {
                SetOKPopup( SingletonBase<Data.MasterData>.Instance.GetMessagText( 130 ), SingletonBase<Data.MasterData>.Instance.GetMessagText( 133 ), OnTouchOkRequestFriendWait );
                ChangeStep( (int)ConnectionStep.End );
            }
            else {
                // A failed result that still carries an OK HTTP status goes to ResultCodeError and
                // gets the normal popup; any other status is routed to ConnectionError.
                if ( ApiResult.status_code == HttpStatusCode.Ok ) ChangeStep( (int)ConnectionStep.ResultCodeError );
                else ChangeStep( (int)ConnectionStep.ConnectionError );
            }
            break;

        case ConnectionStep.ResultCodeError:
            SetOKPopup( SingletonBase<Data.MasterData>.Instance.GetMessagText( 130 ), SingletonBase<Data.MasterData>.Instance.GetErrorMessage( ApiResult ), OnTouchOkRequestFriendWait );
            ChangeStep( (int)ConnectionStep.End );
            break;
        
        case ConnectionStep.ConnectionError:
            PopupManager.Instance.SystemErrShow( Controller.getInstance().GetCurrentScene(), SingletonBase<Data.MasterData>.Instance.GetMessagText( 150 ), SingletonBase<Data.MasterData>.Instance.GetErrorMessage( ApiResult ) );
            // The system error popup gets no callback from this class, so IsEnd is set here
            // directly instead of on an OK press.
            IsEnd = true;
            ChangeStep( (int)ConnectionStep.End );
            break;
        
        case ConnectionStep.End:
            break;
        }
    }

    //----------------------------------------------------
    public bool IsEnd { get; private set; }

	void OnConnectionResult( ApiRequestResult result )
    {
        ApiResult = result;
        NextStep();
    }

    void OnTouchOkRequestFriendWait()
    {
        PopupManager.Instance.Hide();
        // Only the OK press ends the success and result-code paths, so the owner keeps polling
        // while the popup is open.
        IsEnd = true;
    }

    private QuestEndResponse QuestResult { get; set; }

    private int FriendConnectionStep { get; set; }

    private ApiRequestResult ApiResult { get; set; }

    void ChangeStep( int nextStep ){ FriendConnectionStep = nextStep; }
    void NextStep(){ FriendConnectionStep++; }

    static void SetOKPopup( string title, string text, System.Action func )
    {
		Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		param.Title = title;
		param.Text = text;
		param.CallbackBtn = func;

		PopupManager.Instance.Show<Common1ButtonPopup>( param, true );
    }
}
