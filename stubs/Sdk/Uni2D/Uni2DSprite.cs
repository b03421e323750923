// Stand-in for Uni2D (Uni2DSprite): a 2D sprite component; only its vertex colour is kept (nothing is drawn).
using UnityEngine;

public class Uni2DSprite : MonoBehaviour
{
	[SerializeField] Color m_oVertexColor = Color.white;

	public Color VertexColor
	{
		get { return m_oVertexColor; }
		set { m_oVertexColor = value; }
	}
}
