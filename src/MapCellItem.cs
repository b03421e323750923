/*
 * Shows one tile of the world map image. Setting Index builds a Resources path, Update loads the
 * texture from it while none is held, and OnDestroy clears both the texture reference and the
 * UITexture.
 */
using UnityEngine;

public class MapCellItem : MonoBehaviour
{
    public int Index
    {
        get { return m_index; }
        set
        {
            m_index = value;
            // Index is zero-based, while the file suffix is one-based with two digits. So Index 0
            // maps to "_01" and Index 11 maps to "_12".
            m_texPath = "UIs/MenuUI/Menu/WorldMapView/WorldMap/WorldMapView_" + (m_index + 1).ToString("D2");
        }
    }

    [SerializeField]
    private UITexture m_uiTexture = null;

    private Texture2D m_texture = null;
    private int m_index = 0;
    private string m_texPath = string.Empty;

    private void Update()
    {
        LoadTexture();
    }

    private void OnDestroy()
    {
        UnloadTexture();
    }

    public void SetSize(float width, float height)
    {
        // The casts truncate, so a width of 100.9 becomes 100.
        m_uiTexture.width = (int)width;
        m_uiTexture.height = (int)height;
        m_uiTexture.MakePixelPerfect();
    }

    private void LoadTexture()
    {
        // Loading happens only while m_texture is null. Changing Index after a successful load
        // therefore keeps the old texture.
        if (m_texture == null && m_texPath != null && m_texPath != string.Empty)
        {
            // If the asset is absent, the result is null and the load is tried again on the next
            // frame.
            m_texture = Resources.Load(m_texPath) as Texture2D;
            m_uiTexture.mainTexture = m_texture;
        }
    }

    private void UnloadTexture()
    {
        if (m_texture != null)
        {
            m_uiTexture.mainTexture = null;
            m_texture = null;
		}
    }
}
