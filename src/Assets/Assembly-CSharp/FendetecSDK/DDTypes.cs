// Values passed to and kept by DDJni.

// The banner's state, copied by the dialogs that hide it and restore it.
public struct DDBannerData
{
    public bool visible;
    public bool top;
    public string token;
    public int tracker;
}

// Where a stickee ad shows.
public enum FendetecGameShowStickeePosition
{
    Left,
    Right,
}

// The screen side a native ad X is anchored to.
public enum SaAnchorPos
{
    Left,
    Right,
}
