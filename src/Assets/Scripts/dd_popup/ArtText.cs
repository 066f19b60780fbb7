using UnityEngine;

// Bitmap-number label (digits drawn from an art font): keeps the text it shows
public class ArtText : MonoBehaviour
{
    [SerializeField]
    string content = string.Empty;

    public string text
    {
        get { return content; }
        set { content = value; }
    }
}
