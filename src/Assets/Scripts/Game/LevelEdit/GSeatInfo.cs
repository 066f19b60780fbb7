/*
 * Holds per-seat tutorial and move-direction settings as plain fields, with initDeposit defaulting
 * to true.
 */
using UnityEngine;

public class GSeatInfo : MonoBehaviour
{
    public bool isTutorial;
    public int[] tutorialId;
    public bool[] isFinger;

    public GSeatPass[] moveDir;

    public bool initDeposit = true;
	public GSeatInfo()
    {
		
    }
}
