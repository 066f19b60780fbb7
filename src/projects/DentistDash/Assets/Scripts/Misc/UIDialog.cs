using System;
using UnityEngine;

// Told once when a dialog goes away
public delegate void OnDialogDismiss();

// Base of the game's dialogs (SaDialog): puts a dialog on the UI root "Canvas"
// and tells the dismiss callback when it closes.
public class UIDialog : MonoBehaviour
{
    [NonSerialized]
    public OnDialogDismiss delegateDismiss;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        // A UI object is only seen under the Canvas: a dialog nobody placed goes there
        if (transform.parent == null)
        {
            AttachToCanvas();
        }
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
        CallDismiss();
    }

    // Shows the dialog on top of the Canvas; dismiss is told when it closes
    public void Show(OnDialogDismiss dismiss)
    {
        delegateDismiss = dismiss;
        AttachToCanvas();
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    // Closes the dialog: tells the dismiss callback and destroys the dialog
    public void Dismiss()
    {
        CallDismiss();
        Destroy(gameObject);
    }

    void AttachToCanvas()
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        if (canvasGO != null)
        {
            transform.SetParent(canvasGO.transform, false);
        }
    }

    void CallDismiss()
    {
        OnDialogDismiss dismiss = delegateDismiss;
        delegateDismiss = null;
        if (dismiss != null)
        {
            dismiss();
        }
    }
}
