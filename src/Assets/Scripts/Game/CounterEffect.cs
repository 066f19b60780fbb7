/*
 * Shows a number as a UI pop-up. SetCounterEffect activates the object, writes the number, takes
 * the colour of MrgGameTask's time text and plays the counterEff animation. SetCounterEffectEnd
 * hides the object again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterEffect : MonoBehaviour {

    public void SetCounterEffect(int counter)
    {
        gameObject.SetActive(true);

        Text text = GetComponent<Text>();
        text.text = counter.ToString();
        transform.localScale = new Vector3(1, 1, 1);
        // Values above 99 have three or more digits, so the text shrinks to 0.8 scale: 100 gets
        // 0.8, while 99 stays at 1.
        if (counter > 99)
        {
            transform.localScale = new Vector3(0.8f,0.8f,1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        text.color = MrgGameTask.Instance.timeText.GetComponent<Text>().color;
        gameObject.GetComponent<Animator>().Play("counterEff");

        
    }


    public void SetCounterEffectEnd()
    {
        gameObject.SetActive(false);
    }
}
