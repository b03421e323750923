/*
 * A banner for the game main scene that refreshes its data at most once per second when
 * MSGCMD_ImmediateUpdate is called, and routes clicks to GameMainScene.linkToMenu.
 */
using UnityEngine;

public class GameMainBannerDisplayCtrl :  BannerDisplayCtrl
{
    [SerializeField]
    private bool m_AcceptImmediateUpdate = true;

    private EventDelegate m_MissionEventClicked;
    private long m_LastUIUpdateUnixTime;



    private void Start()
    {
        SceneBase ss = GameObject.Find("GameMainScene").GetComponent<SceneBase>();
        m_MissionEventClicked = new EventDelegate( ss, "OnTouchEvent" );

    } // Start()

    private void MSGCMD_ImmediateUpdate()
    {
        if(!m_AcceptImmediateUpdate)
        {
            return;
        }
        UpdateUI();

    } // MSGCMD_ImmediateUpdate()

    private void UpdateUI()
    {
        long currentTime = Controller.getInstance().CurrentUnixTime;
        // 一秒に一回Update
        if (currentTime - m_LastUIUpdateUnixTime < 1) {
            return;
        }

        UpdateBannerData();

        m_LastUIUpdateUnixTime = currentTime;

    } // UpdateUI()

    protected override void OnBannerClicked( string linkTo )
    {
        GameMainScene gms = GameObject.Find( "GameMainScene" ).GetComponent<GameMainScene>();
        gms.linkToMenu( linkTo );

    } // OnBannerClicked()

} // end class GameMainBannerDisplayCtrl
