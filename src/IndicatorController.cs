/*
 * Shows a loading indicator and its background together, and hides them either at once or after a
 * countdown run in Update. SetEnable cancels any pending hide.
 */
using UnityEngine;

public class IndicatorController : MonoBehaviour
{
    private const float DEFAULT_DISABLE_TIME = 0.3f;
    private UIPanel panel = null;
    private GameObject indicator = null;
    private GameObject background = null;
    private float disableDelayTimer = 0.0f;

    //! Depth
    public int Depth
    {
        set{ panel.depth = value; }
        get{ return panel.depth; }
    }
    //! 有効無効のフラグ
    public bool Enabled
    {
        get{ return indicator.activeSelf; }
        private set
        {
            background.SetActive(value);
            indicator.SetActive(value);
        }
    }



    void Awake()
    {
        panel     = GetComponent<UIPanel>();
        indicator = transform.FindChild("Camera/Indicator").gameObject;
        background = transform.FindChild("Camera/Background").gameObject;

        Enabled = false;
    }
	
    void Update()
    {
        // A timer at or below zero means no hide is pending, so Update does nothing.
        if( disableDelayTimer <= 0.0f ) {
            return;
        }
        disableDelayTimer -= Time.deltaTime;
        if( disableDelayTimer <= 0.0f ) {
            Enabled = false;
        }
    }


    //! Set Indicator Enable
    public void SetEnable()
    {
        disableDelayTimer = 0.0f;
        Enabled = true;
    }

    //! Set Indicator Disable
    public void SetDisable( float delay = DEFAULT_DISABLE_TIME )
    {
        // For example, SetDisable() keeps the indicator visible for 0.3 s, while SetDisable(0) or
        // a negative delay hides it immediately and leaves the timer inactive.
        disableDelayTimer = delay;

        if( disableDelayTimer <= 0.0f ) {
            Enabled = false;
        }
    }

    
} // end class IndicatorController
