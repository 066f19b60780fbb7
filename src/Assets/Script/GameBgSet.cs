/*
 * Scales this object at startup to fill screens larger than 640 by 960, never shrinking it.
 */
using UnityEngine;
public class GameBgSet : MonoBehaviour
{
    void Awake ()
    {
        float x = Screen.width / 640f, y = Screen.height / 960f;
        if (x < 1)
        {
            x = 1;
        }
        if (y < 1)
        {
            y = 1;
        }
        gameObject.transform.localScale = new Vector3(x, y, 1);
    }
    void Update ()
    {
    }
}
