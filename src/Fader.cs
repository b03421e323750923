/*
 * Lazily creates one full-screen NGUI overlay under the UI camera and fades its color with a
 * coroutine. The instance getter builds a panel and a child with a texture and a collider, and
 * Initialize sizes them. Fade sets the start color, enables the collider and runs fadeCoroutine
 * toward fadeEndColor. OnFinishedFade snaps to the end color, disables the collider and calls the
 * single finish callback; this also happens if the component is disabled mid-fade.
 */
using UnityEngine;
using System.Collections;

public class Fader : MonoBehaviour
{
    bool m_isFading = false;
	
    // 自分で生成したUITexture
    UITexture m_uiTexute = null;
    // フェード画像にColliderをアタッチ
    BoxCollider m_uiBoxCollider = null;
    
    // フェードの色
    public static readonly Color DEFAULT_FADE_COLOR = Color.black;

    private Color fadeEndColor;
    // フェード時にかける時間
    public const float DEFAULT_FADE_TIME = 0.5f;

    // シングルトンなので参照
    static Fader m_instance = null;
    public static Fader instance {
        get {
            if( null == m_instance )
            {
                m_instance = new GameObject( "Fader", typeof(Fader), typeof( UIPanel ) ).GetComponent<Fader>();
                // The child must exist before Initialize, which finds its UITexture and
                // BoxCollider through GetComponentInChildren.
                var child = new GameObject( "FaderChild", typeof(UITexture), typeof( BoxCollider ) );
                child.layer = LayerMask.NameToLayer("UI");
                child.transform.parent = m_instance.transform;

                m_instance.Initialize();
            }

            return m_instance;
        }
    }

    System.Action m_onFinishedFade = null;
    /// <summary>
    /// Holds one callback; setting it replaces the previous one, and it stays set for later fades.
    /// </summary>
    public System.Action onFinishedFade {
        set{ m_onFinishedFade = value; }
    }

    // UITextureのColorプロパティをそのまま出すだけ
    public Color CurrentColor {
        get{ return m_uiTexute.color; }
    }

    public void Initialize()
    {
        Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
        this.AttachTo(cam.gameObject);

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        panel.depth = 1000;

        // 生成する前に、ここで処理してUITextureが使う画像とかを設定しておかないといけない。
        m_uiTexute = gameObject.GetComponentInChildren<UITexture>();
        m_uiTexute.mainTexture = Instantiate(Resources.Load("UIs/white")) as Texture;
        m_uiTexute.transform.position = new Vector3( 0.0f, 0.0f, -1.0f );
        m_uiTexute.width = 720;
        // The collider below is given these same dimensions so it spans the texture.
        m_uiTexute.height = 1281;
        m_uiTexute.depth = 3000;
        m_uiTexute.alpha = 0.0f;

        m_uiBoxCollider = gameObject.GetComponentInChildren<BoxCollider>();
        m_uiBoxCollider.size = new Vector3( (float)m_uiTexute.width, (float)m_uiTexute.height );
        
    }
    public void SetFaderLayer(string layerName)
    {
        // Changes the singleton's layer through m_instance, not through this object.
        m_instance.gameObject.layer = LayerMask.NameToLayer(layerName);
    }

    public void OnDisable()
    {
        // Completing here leaves the end color and runs the callback even when a fade is cut short
        // by disabling.
        if( m_isFading == true ) {
            OnFinishedFade();
        }
    }

    public void Destroy()
    {
        transform.parent = null;
        GameObject.Destroy( this.gameObject );
    }


    public bool AttachTo( GameObject parent )
    {
        if( parent != null ) {
            Transform t = transform;
            t.parent = parent.transform;

            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            t.gameObject.layer = parent.layer;

            return true;
        }

        return false;
    }


    // フェードイン
    public void FadeIn( float time = 1.0f )
    {
        Color beginColor = DEFAULT_FADE_COLOR;
        Color endColor = DEFAULT_FADE_COLOR;
        beginColor.a = 1.0f;
        endColor.a = 0.0f;

        Fade( time, beginColor, endColor, false );
        m_uiBoxCollider.enabled = true;
    }

    // フェードアウト
    public void FadeOut( float time = 0.5f )
    {
        Color beginColor = DEFAULT_FADE_COLOR;
        Color endColor = DEFAULT_FADE_COLOR;
        beginColor.a = 0.0f;
        endColor.a = 1.0f;
        Fade( time, beginColor, endColor, false );
        m_uiBoxCollider.enabled = true;
    }
    public void Fade( float time, Color beginColor, Color endColor, bool isTakeOverColor = false)
    {
        if( isTakeOverColor == true ) {
            // The begin argument is then ignored, and the fade continues from the color on screen,
            // so interrupting another fade causes no jump.
            beginColor = m_uiTexute.color;
        }

        if( m_isFading == true ) {
            // Stopping by name works because the coroutine is also started by name.
            StopCoroutine( "fadeCoroutine" );
        }

        m_isFading = true;
        m_uiBoxCollider.enabled = m_isFading;
        m_uiTexute.color = beginColor;
        fadeEndColor = endColor;

        StartCoroutine( "fadeCoroutine", time );
    }

    private IEnumerator fadeCoroutine( float time )
    {
        Color beginColor = m_uiTexute.color;
        float baseTime = time;
        // Each frame advances a fixed 1/targetFrameRate, not real time. At 60 the step is about
        // 0.0167, so a 0.5 s fade lasts 30 frames.
        float stepTime = 1.0f / (float)Application.targetFrameRate; // 60fps前提
        while( time > 0 ) {
            // The remaining fraction weights beginColor: full time gives beginColor, and time near
            // zero gives fadeEndColor.
            m_uiTexute.color = Color.Lerp( fadeEndColor, beginColor, time / baseTime );
            yield return new WaitForEndOfFrame();
            time -= stepTime;
        }
        OnFinishedFade();
    }
    
    public bool IsFading()
    {
        return m_isFading;
    }

    private void OnFinishedFade()
    {
        m_isFading = false;
        m_uiBoxCollider.enabled = m_isFading;
        m_uiTexute.color = fadeEndColor;

        if( m_onFinishedFade != null ) { m_onFinishedFade(); }
        
    }
} // end class Fader
