using UnityEngine;

// A pet walking along with its background (Bg1Move).
public class PetMove : MonoBehaviour
{
    public float walkDistance = 1f;

    // index: walk direction (even right, odd left); time: how long the walk lasts.
    public void PetAni(int index, float time)
    {
        // Odd negative indices give a remainder of -1, not 1, and still walk left.
        float dir = index % 2 == 0 ? 1f : -1f;
        iTween.MoveBy(gameObject, iTween.Hash("x", dir * walkDistance, "time", time, "easeType", "easeInOutQuad", "loopType", "none"));
    }
}
