/*
 * Exposes the text of the cheat window's explanation, jewel and cost labels as string properties.
 * Each setter writes the given string straight into its label, so callers pass text that is
 * already formatted.
 */
using UnityEngine;
using BasicMonoSystem;


/// <summary>
/// CHEATのウインドウ.
/// </summary>
public class CheatWindow : MonoBehaviour {
    // 説明文.
    [SerializeField]
    private UILabel explainLabel = null;
    // ジュエル文.
    [SerializeField]
    private UILabel jewelLabel = null;
    // コスト文.
    [SerializeField]
    private UILabel costLabel = null;

    // Use this for initialization
    void Awake () 
    {
    }
    
    #region props.
    /// <summary>
    /// 説明文.
    /// </summary>
    public string ExplainText
    {
        get
        {
            // Each getter and setter dereferences its serialized label, so all three labels must
            // be assigned in the inspector.
            return this.explainLabel.text;
        }
        set
        {
            this.explainLabel.text = value;
        }
    }
    
    /// <summary>
    /// ジュエル数.
    /// </summary>
    public string JewelText
    {
        get
        {
            return this.jewelLabel.text;
        }
        set
        {
            this.jewelLabel.text = value;
        }
    }

    /// <summary>
    /// コスト数.
    /// </summary>
    public string CostText
    {
        get
        {
            return this.costLabel.text;
        }
        set
        {
            this.costLabel.text = value;
        }
    }
    #endregion props.
}
