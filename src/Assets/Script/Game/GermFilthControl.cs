using UnityEngine;

// Dirt a germ drops (GermSpineControl.filthP): it pops out and sinks a little onto the teeth;
// GUtils.ClearGermFilth removes it when the level is won.
public class GermFilthControl : MonoBehaviour
{
    void Start()
    {
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", "easeOutElastic", "loopType", "none"));
        float drop = Random.Range(20, 60) / 100f;
        iTween.MoveBy(gameObject, iTween.Hash("y", -drop, "time", 1f, "delay", 0.3f, "easeType", "easeOutCubic", "loopType", "none"));
    }
}
