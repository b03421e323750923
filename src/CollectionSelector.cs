/*
 * Shows the current selection of a collection on two child labels found at Start: every Update,
 * the "value" label gets the text ValueViewAccessor returns for Index, or a fixed placeholder when
 * no accessor is set, and the "index" label shows Index over the collection's count.
 */
using UnityEngine;
using System.Collections;

public class CollectionSelector : SelectorBase
{
    public ViewFunction ValueViewAccessor;

    public System.Collections.ICollection SelectData { get; set; }

    private UILabel valueView;

    private UILabel indexView;

    void Start ()
    {
        valueView = transform.FindChild( "value" ).GetComponent<UILabel>();
        indexView = transform.FindChild( "index" ).GetComponent<UILabel>();
    }
	
	void Update ()
    {
        updateValueView();
        updateIndexView();
	}
    protected override int GetLength()
    {
        // A null SelectData counts as zero items, so the index label shows a length of 0.
        return SelectData != null ? SelectData.Count : 0;
    }

    // 表示名の更新
    private void updateValueView()
    {
        if( ValueViewAccessor != null )
        {
            valueView.text = ValueViewAccessor( Index );
        }
        else
        {
            valueView.text = "Unknown...";
        }
    }
    // インデックス表示の更新
    private void updateIndexView()
    {
        indexView.text = string.Format( "{0}/{1}", Index, GetLength() );
    }


    public delegate string ViewFunction( int index );
}
