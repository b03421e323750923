/*
 * A summon-page banner set up by MSG_SetupInfo. It finds the summon body view and the period
 * label, picks the banner placement from the view's display state, and loads the banner data and
 * sprite. It then shows the end date or hides it. Clicks parse a link of the form
 * prefix_bannerID_gachaID and pass both numbers to the summon view.
 */
using UnityEngine;

public class SummonBannerDisplayCtrl :  BannerDisplayCtrl
{
    [SerializeField]
    private SummonBodyView m_SummonView;
    private UISprite       m_EffectivePeriodFrameSprite;
    private UILabel        m_EffectivePeriodToLabel;



    public void MSG_SetupInfo()
    {
        m_SummonView = GameObject.Find( "Body" ).GetComponent<SummonBodyView>();
        Transform group = GameObject.Find( "banner_group" ).transform;

        m_EffectivePeriodToLabel = group.FindChild( "text_time" ).GetComponent<UILabel>();
        m_EffectivePeriodFrameSprite = group.FindChild( "text_time/img_back" ).GetComponent<UISprite>();

        // Makimono and unknown states leave DisplayPlaceID as it was, so the banner data follows
        // whatever place was set before.
        switch( m_SummonView.DisplayState )
        {
            case SummonBodyView.eDisply.Nyanko :
                DisplayPlaceID = UIDef.BannerDisplayPlace.NyankoSummonPageUp;
                break;

            case SummonBodyView.eDisply.Tori :
                DisplayPlaceID = UIDef.BannerDisplayPlace.ToriSummonPageUp;
                break;

            case SummonBodyView.eDisply.Soubi :
                DisplayPlaceID = UIDef.BannerDisplayPlace.EquipSummonPageUp;
                break;

            case SummonBodyView.eDisply.Makimono :
            default :
                break;
        }

        UpdateBannerData();
        m_Button.normalSprite = SpriteName;

        System.DateTime EffectivePeriodTo = Network.Utils.UnixTime2DateTime( m_EffectivePeriodTo, true );
        System.TimeSpan timespan = SystemUtils.GetTimeDifference( EffectivePeriodTo, Controller.getInstance().CurrentTime );

        // When the difference from GetTimeDifference is more than 365 days, the frame and label
        // are hidden; otherwise the end date is shown.
        if( timespan.Days > 365 ) {
            m_EffectivePeriodFrameSprite.enabled = false;
            m_EffectivePeriodToLabel.enabled = false;
        } else {
            m_EffectivePeriodFrameSprite.enabled = true;
            m_EffectivePeriodToLabel.enabled = true;

            System.DateTime dt = Network.Utils.UnixTime2DateTime( m_EffectivePeriodTo, true );
            // The fields are inserted without padding, so five past two in the afternoon shows as
            // 14:5.
            m_EffectivePeriodToLabel.text = string.Format( "{0}年{1}月{2}日{3}:{4}まで", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute );
        }

    } // MSG_SetupInfo()



    protected override void OnBannerClicked( string linkTo )
    {
        // An empty link disables the button and does nothing else.
        if( string.IsNullOrEmpty( linkTo ) ) {
            m_Button.enabled = false;
            return;
        }

        string[] bannerLinks = linkTo.Split( '_' );

        int bannerID;
        // Parts 1 and 2 must be integers: "gacha_5_20" gives banner 5 and gacha 20. A non-number
        // throws here, and fewer than three parts makes the indexing itself throw.
        if( !int.TryParse( bannerLinks[ 1 ], out bannerID ) ) {
            throw new System.Exception( "バナーIDが間違えています " + linkTo );
        }

        int gachaId;
        if( !int.TryParse( bannerLinks[ 2 ], out gachaId ) ) {
            throw new System.Exception( "バナーIDが間違えています " + linkTo );
        }
        m_SummonView.OnHeightSummonRareConfirmAction( bannerID, gachaId );

    } // OnBannerClicked()

} // end class SummonBannerDisplayCtrl
