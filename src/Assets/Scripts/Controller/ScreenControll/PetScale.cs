using UnityEngine;

// A pet popping up when its background has moved in (BgMove).
public class PetScale : MonoBehaviour
{
    public void PetScaleUp()
    {
        // Starts from zero so each call replays the whole pop.
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easeType", "easeOutElastic", "loopType", "none"));
    }
}
