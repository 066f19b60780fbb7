// Stand-in for Unity's UnityEngine.RectTransform and RectTransformUtility: anchoredPosition is localPosition's (x, y), the rect is sizeDelta around the centre.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        internal Vector2 m_SizeDelta = new Vector2(100, 100);

        // AddComponent<RectTransform>() on a plain object swaps its Transform for a RectTransform.
        internal static RectTransform Replace(Transform old)
        {
            RectTransform rt = new RectTransform
            {
                m_GameObject = old.m_GameObject, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation,
                m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent, m_Children = old.m_Children
            };
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            old.m_GameObject.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);

        // Edges relative to the (centred) pivot; moving one edge keeps the other in place.
        public Vector2 offsetMin
        {
            get => anchoredPosition - m_SizeDelta / 2;
            set
            {
                Vector2 d = value - offsetMin;
                m_SizeDelta -= d;
                anchoredPosition += d / 2;
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + m_SizeDelta / 2;
            set
            {
                Vector2 d = value - offsetMax;
                m_SizeDelta += d;
                anchoredPosition += d / 2;
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 sd = m_SizeDelta;
            sd[(int)axis] = size;
            m_SizeDelta = sd;
        }

        // World corners: bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public static class RectTransformUtility
    {
        // Screen point -> world point on the rectangle's plane, through the camera's orthographic mapping.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            worldPoint.z = rect.position.z;
            return true;
        }
    }
}
