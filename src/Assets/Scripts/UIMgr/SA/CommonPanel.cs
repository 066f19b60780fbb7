using UnityEngine;
using UnityEngine.UI;

// Message box opened by SaUIMgr.ShowCommonPanel: a text, an optional picture,
// an OK button and an optional close button. Children: "Content" (Text),
// "Image" (Image), "OKButton" and "CloseButton" (Buttons wired to OnOK / OnClose).
public class CommonPanel : SaDialog
{
    public string contentStr;
    public Sprite contentSp;
    public bool showClose;

    protected override void Start()
    {
        base.Start();

        Transform content = transform.Find("Content");
        if (content != null)
        {
            content.GetComponent<Text>().text = contentStr;
        }

        Transform image = transform.Find("Image");
        if (image != null)
        {
            image.GetComponent<Image>().sprite = contentSp;
            image.gameObject.SetActive(contentSp != null);
        }

        Transform close = transform.Find("CloseButton");
        if (close != null)
        {
            close.gameObject.SetActive(showClose);
        }
    }

    public void OnOK()
    {
        SaUIMgr.Current.PlayButtonSound();
        Dismiss();
    }

    public void OnClose()
    {
        SaUIMgr.Current.PlayCloseSound();
        Dismiss();
    }
}
