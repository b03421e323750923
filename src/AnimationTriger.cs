/*
 * Keeps an object hidden at zero scale with its Animation stopped until the player comes within
 * motion_start_size units. It then restores the scale saved in Awake, plays the animation and
 * disables itself so Update stops checking.
 */
using UnityEngine;

[RequireComponent( typeof(UnityEngine.Animation) )]
public class AnimationTriger : MonoBehaviour
{
    private enum PlaySE {
        None = 0,
        FusumaHit = 103,
    }

    public    int motion_start_size = 10;
    public    bool start_enable = false;
    private   Vector3 keep_size;
    private   Transform player;
    
    void Awake()
    {
        if( GetComponent<UnityEngine.Animation>() == null ) {
            Destroy( this );
            return;
        }
        // Cached once here; Update measures distance to this transform every frame.
        player = Controller.getInstance().rungame.Player.transform;
    
        // Saved before init can zero the scale, so the trigger has the real size to restore.
        keep_size = transform.localScale;
        
    } // Awake()

    void Start()
    {
        init();
    }

    public void init()
    {
        // Re-enabling lets init rearm the trigger after Update has disabled it.
        enabled = true;
        // When start_enable is true, the object stays visible at its saved size before the
        // trigger.
        if( !start_enable ) {
            transform.localScale = Vector3.zero;
        }
        GetComponent<Animation>().playAutomatically = false;
        GetComponent<Animation>().Stop();
    }

    void Update()
    {
        if( Vector3.Distance( transform.position, player.position ) < motion_start_size ) {
            GetComponent<Animation>().Play();
            transform.localScale = keep_size;
            enabled = false;
        }
    }

    private void playSE( PlaySE se )
    {
        if(se != PlaySE.None){
            SingletonMonoBehaviour<SoundManager>.Instance.Play( (int)se, SoundManager.Port.Hit, 0, 100 );
        }
    }

} // end class AnimationTriger
