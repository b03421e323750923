/*
 * Fills one of three bonus labels from the root's bonus text, split on '/' into segments. m_parts
 * picks the segment. The second and third labels hide themselves when their segment is absent. The
 * first two labels move according to how many segments exist, so fewer lines stay grouped
 * together.
 */
using UnityEngine;

public class PartsBestPartnerInfo0 : MonoBehaviour 
{
	public enum Parts
	{
		None = 0,
		BonusText1,
		BonusText2,
		BonusText3,
	}

	[SerializeField]
	private PartsRootBestPartnerInfo0 m_partsRoot = null;

	[SerializeField]
	private Parts m_parts = Parts.None;
	
	private void Start()
	{
		MSG_ChildApply();
	}

	private void MSG_ChildApply()
	{
		if( m_partsRoot == null )
		{
			return;
		}

		// For example "A/B" gives two segments: the first label moves to y -37.5, the second shows
		// B at y -60, and the third hides.
		string[] tmp = m_partsRoot.BonusText.Split('/');

		switch( m_parts )
		{
		case Parts.BonusText1:
			UILabel text1 = GetComponent<UILabel>();
			if( text1 != null )
			{
				text1.text = tmp[0];

				if( tmp.Length == 1 )
				{
					this.gameObject.transform.localPosition = new Vector3( -78f, -50f, 0f );
				}
				else if(tmp.Length == 2)
				{
					this.gameObject.transform.localPosition = new Vector3( -78f, -37.5f, 0f );
				}
			}
			break;
		case Parts.BonusText2:
			UILabel text2 = GetComponent<UILabel>();
			if( text2 != null )
			{
				if( tmp.Length < 2 ) 
				{
					this.gameObject.SetActive( false );
				}
				else
				{
					text2.text = tmp[1]; 

					if( tmp.Length == 2 ) this.gameObject.transform.localPosition = new Vector3(  -78f, -60.0f, 0f  );
				}
			}
			break;
		case Parts.BonusText3:
			UILabel text3 = GetComponent<UILabel>();
			if( text3 != null )
			{
				if( tmp.Length < 3 ) 
				{
					this.gameObject.SetActive( false );
				}
				else
				{
					text3.text = tmp[2]; 
				}
			}
			break;
		default:
			break;
		}
	}
}
