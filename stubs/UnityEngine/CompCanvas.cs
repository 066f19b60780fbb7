// Stand-in for Unity's Canvas: keeps its sorting; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        private string m_SortingLayerName = "Default";
        private int m_SortingOrder;

        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
