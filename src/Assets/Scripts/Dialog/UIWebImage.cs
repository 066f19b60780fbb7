using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Picture loaded from a web address (a friend's avatar) into a RawImage
public class UIWebImage : MonoBehaviour
{
    public RawImage image;

    string currentUrl;
    bool pending = false;
    // The texture a load made (destroyed when the next one arrives)
    Texture loaded;

    // The address shown now (or being loaded)
    public string url
    {
        get { return currentUrl; }
    }

    // Setting an address starts loading it; the image keeps its texture until it arrives
    public string URL
    {
        set
        {
            currentUrl = value;
            // A null or empty address loads nothing, and the image keeps its current texture.
            pending = !string.IsNullOrEmpty(value);
            if (pending && gameObject.activeInHierarchy)
            {
                // Inactive objects can't start coroutines, so OnEnable loads it later.
                StartCoroutine(Load(value));
            }
        }
    }

    void OnEnable()
    {
        // Coroutines stop while hidden: load what was asked meanwhile
        if (pending)
        {
            StartCoroutine(Load(currentUrl));
        }
    }

    IEnumerator Load(string address)
    {
        using (WWW www = new WWW(address))
        {
            yield return www;

            // If a newer address was set during the download, this result is dropped.
            if (address == currentUrl)
            {
                pending = false;
                if (www.error == null && image != null)
                {
                    if (loaded != null)
                    {
                        // Only textures this component made are destroyed, never one assigned
                        // elsewhere.
                        Destroy(loaded);
                    }
                    loaded = www.texture;
                    image.texture = loaded;
                }
            }
        }
    }
}
