/*
 * Holds the castle ID and the OK callback for the arrival popup; MakeParam sets the ID and clears
 * any earlier callback.
 */
using UnityEngine;

public class ArriveCastlePopupParam : PopupParamBase
{
    public int CastleId { get; set; }
    public System.Action CallbackOKButton { get; set; } //閉じるボタンをクリック.

    public void MakeParam( int id )
    {
        CastleId = id;
        CallbackOKButton = null;
    }
}
