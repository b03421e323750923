/*
 * Schedules local notifications while the app is in the background and cancels them while it is in
 * use. Pausing, losing focus or quitting schedules them; starting, resuming or regaining focus
 * cancels them.
 */
using UnityEngine;
using Network.Api;
using Data;

public class UserLocalNotification : MonoBehaviour
{

  [SerializeField]
  private UnityLocalNotification LocalNotificationScr;

  private string title;
  private string message;

  // Use this for initialization
  void Start()
  {
    ClrLocalNotification();
  }

  private void OnApplicationPause( bool Status )
  {
    if (Status) { SetLocalNotification(); } else { ClrLocalNotification(); }
  }

  private void OnApplicationFocus( bool Status )
  {
    if (Status) { ClrLocalNotification(); } else { SetLocalNotification(); }
  }

  private void OnApplicationQuit()
  {
    SetLocalNotification();
  }

  private void ClrLocalNotification()
  {
    LocalNotificationScr.CancelNotify();
  }

  private void SetLocalNotification()
  {
    // Each schedule begins with CancelNotify, then adds one notification per ShowType value except
    // HeartMax.
    ClrLocalNotification();

    System.DateTime lastTime = System.DateTime.Now;
    foreach(LocalPushData.ShowType tmpType in System.Enum.GetValues(typeof(LocalPushData.ShowType))){
      if (tmpType == LocalPushData.ShowType.HeartMax) //スタミナMAXは未実装BAN
                continue;
      
      SendLocalNotificationData(SingletonBase<MasterData>.Instance.GetLocalPushDatas(tmpType), System.DateTime.Now);
    }
  }

  // Update is called once per frame
  void Update()
  {
  }

  private void SendLocalNotificationData( LocalPushData pushdata, System.DateTime targetTime )
  {
    if (pushdata != null)
    {
      string _title = pushdata.title;
      string _message = pushdata.discription;
      // Fires count_time seconds after now; double.Parse throws if count_time is not a number.
      targetTime = targetTime.AddSeconds(double.Parse(pushdata.count_time));
      // Packs type, os and id as decimal digits, e.g. type 2, os 1 and id 3 give 213. Ids stay
      // distinct only while os and id are below 10.
      int id = pushdata.type * 100 + pushdata.os * 10 + pushdata.id;
      LocalNotificationScr.SendNotify(id, targetTime, _title, _message);
    }
  }

}
