// Stand-in for Unity's UnityEngine.Camera: orthographic mapping, pixels per unit = Screen.height / (2 * orthographicSize).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 4.8f;

        // The first enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Unity applies the camera's rotation, but this stub ignores it, so the mapping holds
            // only for an unrotated camera.
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
    }
}
