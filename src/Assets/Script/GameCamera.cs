/*
 * Enlarges the camera's orthographic size at startup so the view spans at least 6.4 world units
 * across.
 */
using UnityEngine;
public class GameCamera : MonoBehaviour
{
    float devWidth = 6.4f;
	void Start ()
    {
        float size = this.GetComponent<Camera>().orthographicSize;
        float arc = (float)Screen.width * 1f / (float)Screen.height;
        float halfWidth = size * 2 * arc;
        if (halfWidth < devWidth)
        {
            // At 640x1136, arc is about 0.563, so size becomes about 5.68.
            size = devWidth / (2 * arc);
            this.GetComponent<Camera>().orthographicSize = size;
        }
	}
	void Update ()
    {
	}
}
