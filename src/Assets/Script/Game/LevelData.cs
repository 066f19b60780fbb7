/*
 * Supplies the element id for each step of a level. Start picks a step file by how many times the
 * level was lost. The file's scripted stepList is served in order, and after that its weighted
 * stepRules are used. Without a file, the inspector stepRules are used instead, and any 0 result
 * becomes a random id from 1 to 7.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LevelData : MonoBehaviour
{
	public StepRule[] stepRules;
	public StepFilename[] stepFilenames;
	private int stepIndex = 0;
	private List<string> stepFile = null;
	private JsonData listData = null;
	private JsonData rulesData = null;
	private StepRule[] fileStepRules = null;

	public float freshBombP;
	public int tutorialCount;

	public int[] drinkJiageNum = new int[0];
	public int[] createElementId = new int[0];
	public float[] cEleProbability = new float[0];
	public int[] freshElementId = new int[0];
	public float[] fEleProbability = new float[0];
	/// <summary>
	/// Records every id GetElemID returned; ResetStep clears it.
	/// </summary>
	private List<int> stepList = new List<int>();
    public int winCoin = 50;
    public int bossId = 4;

	void Start()
	{
		int playCount = UIUserDatasMgr.GetLevelLoseTimes();
		if (stepFilenames.Length > 0) {
			bool check = false;
			for (int i = 0; i < stepFilenames.Length; i++) {
				StepFilename stepFilename = stepFilenames[i];
				// The first entry whose playCount is at least the loss count wins. For example,
				// with entries 2 and 5, 3 losses pick the second entry, and 7 losses fall back to
				// the last entry.
				if (playCount <= stepFilename.playCount) {
					stepFile = FileMgr.ReadResourcesFile("StepData/" + stepFilename.fileName);
					check = true;
					break;
				}
			}
			if (!check) {
				stepFile = FileMgr.ReadResourcesFile("StepData/" + stepFilenames[stepFilenames.Length-1].fileName);
			}
		}
		if (stepFile != null
			&& stepFile.Count > 0) {
			// Only the first string read is parsed, and it must hold both stepList and stepRules.
			listData = JsonMapper.ToObject(stepFile[0])["stepList"];
			rulesData = JsonMapper.ToObject(stepFile[0])["stepRules"];
			fileStepRules = JsonMapper.ToObject<StepRule[]>(rulesData.ToJson());
		}
	}

	public int GetElemID(int step)
    {
		int getIndex = 0;
		if (stepFile != null && stepFile.Count > 0) {
            if (stepIndex < listData.Count) {
                getIndex = (int)listData[stepIndex];
                stepIndex++;
            } else {
				getIndex = GetElemIndexByRule(step, fileStepRules);
            }
		} else {
			getIndex = GetElemIndexByRule(step, stepRules);
        }
        if (getIndex == 0) {
            // A result of 0 means no rule matched, so an id from 1 to 7 is drawn.
            getIndex = UnityEngine.Random.Range(1, 8);
        }
		stepList.Add(getIndex);	
		return getIndex;
	}

	private int GetElemIndexByRule(int step, StepRule[] stepRules) {
		for (int i = 0; i < stepRules.Length; i++) {
			StepRule rule = stepRules[i];
            // Rules are tried in order, and a rule with fromStep and toStep both 0 matches any
            // step.
            if ((step >= rule.fromStep && step <= rule.toStep)
                || (rule.fromStep == 0 && rule.toStep == 0))
            {
                int all = 0;
                for (int j = 0; j < rule.elemRatio.Length; j++) {
                    all += rule.elemRatio[j];
                }
                if (all == 0) {
                    // A zero total weight stops the whole search, so the result is 0.
                    break;
                }
                float ftmp = 0;
                float rndR = UnityEngine.Random.value;
                // Weighted pick that returns a 1-based id. With weights [1, 3] and a draw of 0.6,
                // the first threshold is 0.25 and fails, the second reaches 1.0, so the result is
                // 2.
                for (int j = 0; j < rule.elemRatio.Length; j++) {
                    ftmp += rule.elemRatio[j];
                    if (rndR <= ftmp / (float)all) {
                        return j + 1;
                    }
                }
            }
        }
		return 0;
	}

	public void ResetStep()
	{
		stepIndex = 0;
		stepList.Clear();
		// Dropping stepFile sends later calls to the inspector stepRules, because Start does not
		// run again.
		stepFile = null;
	}
}
