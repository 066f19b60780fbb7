/*
 * Animates a category's filled progress Image and its percentage label, and maps button states
 * onto the Button's interactable flag and the GoldSide and Side child objects. EnergyFly sets
 * amount, up, num and isUp. While isUp is set and the fill is below 1, each frame adds 0.01 to the
 * fill and 1 to the label number until up passes amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCategoryButton : MonoBehaviour {

    /// <summary>
    /// The target increase in fill, as a fraction between 0 and 1.
    /// </summary>
    public float amount = 0;
    public float up = 0;
    public bool isUp = false;
    public int num;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Advances one step per frame rather than by elapsed time, so the animation speed follows
        // the frame rate.
        if (isUp&&GetComponent<Image>().fillAmount<1)
        {
            up += 0.01f;
            GetComponent<Image>().fillAmount += 0.01f;

            num++;

            transform.parent.Find("Text").GetComponent<Text>().text = string.Empty + num + "%";

            // Stops on the first frame where up exceeds amount; for example, amount 0.1 runs for
            // about 11 frames, so the fill and num grow by about 11 steps.
            if (up> amount)
            {
                isUp = false;
            }
        }
	}

    public void SetButtonState(ButtonType bType)
    {
        if (bType == ButtonType.Disablied)
        {
            transform.GetComponent<Button>().interactable = false;
            transform.Find("GoldSide").gameObject.SetActive(false);
        }
        else if (bType == ButtonType.Activate)
        {
            transform.GetComponent<Button>().interactable = true;
            transform.Find("GoldSide").gameObject.SetActive(true);
        }
        else
        {
            transform.GetComponent<Button>().interactable = true;
            transform.Find("GoldSide").gameObject.SetActive(false);
        }
    }

    public ButtonType GetButtonState()
    {
        // The reverse of SetButtonState: any combination other than the Disablied or Activate
        // pattern, including not interactable with GoldSide on, reads as Perfect.
        if (!transform.GetComponent<Button>().interactable && !transform.Find("GoldSide").gameObject.activeSelf)
        {
            return ButtonType.Disablied;
        }
        else if (transform.GetComponent<Button>().interactable && transform.Find("GoldSide").gameObject.activeSelf)
        {
            return ButtonType.Activate;
        }
        return ButtonType.Perfect;
    }

    public void SetSelect(IsSelect SelectType)
    {
        if (SelectType == IsSelect.Select)
        {
            transform.Find("Side").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Side").gameObject.SetActive(false);
        }
    }

    public IsSelect GetSelect()
    {
        // Selection is read back from the Side child's own active flag, which is the same flag
        // SetSelect writes.
        if (transform.Find("Side").gameObject.activeSelf)
        {
            return IsSelect.Select;
        }
        return IsSelect.NotSelect;
    }
}
