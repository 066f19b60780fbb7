/*
 * Shows one of several sprites as a short effect: it pops from zero to 1.5 scale, shrinks away and
 * then destroys itself.
 */
using UnityEngine;

public class SerialBombEffect : MonoBehaviour
{
    public Sprite[] effectSprite;

    public void InitEffect(int index)
    {
        float speed = 0.5f;
        SpriteRenderer spriteImage = gameObject.GetComponent<SpriteRenderer>();
        spriteImage.sprite = effectSprite[index];
        transform.localScale = Vector3.zero;
        Vector3 changeValue = new Vector3(1.5f, 1.5f, 0f);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", changeValue,
               "time", speed,
                          "easeType", "easeOutElastic",
                          "loopType", "none"
          ));
        // The shrink starts at 0.75 s and takes 0.25 s, ending at 1 s, the same moment Destroy
        // fires at speed × 2.
        iTween.ScaleTo(gameObject, iTween.Hash(
               "scale",Vector3.zero,
                  "time", speed * 0.5,
                             "easeType", "easeOutCubic",
                             "loopType", "none",
                             "delay", speed*1.5
             ));
        Destroy(gameObject,speed*2f);
    }
}
