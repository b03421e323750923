/*
 * A popup banner that loads its data and sprite on Start and requires the current scene to be a
 * GameMainScene. On click it splits the link on underscores and opens a boss menu or a list menu
 * on the menu panel.
 */
using UnityEngine;

public class PopupBannerDisplayCtrl :  BannerDisplayCtrl
{
    [SerializeField]
    private EventDelegate m_MissionEventClicked;



    private void Start()
    {
        UpdateBannerData();
        m_Button.normalSprite = SpriteName;

        GameMainScene gms = Controller.getInstance().GetCurrentScene() as GameMainScene;
        if( gms != null ) {
            m_MissionEventClicked = new EventDelegate( gms, "OnTouchEvent" );

        } else {
            // Any other current scene aborts Start with this exception.
            throw new System.Exception("GameMainScene 以外で呼び出されることを想定していない");
        }

    } // Start()



    protected override void OnBannerClicked( string linkTo )
    {
        Controller c = Controller.getInstance();

        string[] bannerLinks = linkTo.Split( '_' );
        if( bannerLinks.Length < 1 ) {
            return;
        }
        MenuController menuController = GameObject.Find( "MenuPanel(Clone)" ).GetComponent<MenuController>();

        string firstValue = bannerLinks[ 0 ];

        switch( firstValue )
        {
            // For example, "boss_12" sets ParamsStr to "12" and opens that boss, while a plain
            // "boss" passes "boss" to the list menu.
            case "boss" :
                c.is_lock = false;
                if( bannerLinks.Length > 1 ) {
                    // "boss_ID"
                    menuController.ParamsStr = bannerLinks[ 1 ];
                    menuController.OnTapBoss();
                } else {
                    // "boss" で全表示
                    menuController.ParamsStr = bannerLinks[ 0 ];
                    menuController.OnTapListMenu();
                }
                break;

            // Any other first part, such as "event" from "event_3", goes to the list menu with
            // only that part; the later parts are dropped.
            default :
                c.is_lock = false;
                menuController.ParamsStr = bannerLinks[ 0 ];
                menuController.OnTapListMenu();


                break;
        } // end switch //

    } // OnBannerClicked()

} // end class PopupBannerDisplayCtrl
