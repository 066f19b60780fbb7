// Stand-in for Unity's rendering components and assets (Renderer, SpriteRenderer, LineRenderer, Sprite, Texture, Material, Font): state only, nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private string m_SortingLayerName = "Default";
        private int m_SortingOrder;
        private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        // A renderer always has a material, as in Unity.
        public Material material
        {
            get
            {
                // Unity's getter gives this renderer its own copy of the shared material; here a
                // missing one becomes a new blank Material.
                if (m_Material == null)
                    m_Material = new Material();
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Fixed at Unity's default of two positions; this stub has no positionCount to change it.
        /// </summary>
        private Vector3[] m_Positions = new Vector3[2];
        private Color m_StartColor = Color.white;
        private Color m_EndColor = Color.white;

        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
                throw new IndexOutOfRangeException("LineRenderer.SetPosition index " + index);
            m_Positions[index] = position;
        }
    }

    public class Sprite : Object
    {
        // Pixel rectangle of the sprite in its texture; a blank placeholder has none.
        public Rect rect { get; set; }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Font : Object
    {
    }
}
