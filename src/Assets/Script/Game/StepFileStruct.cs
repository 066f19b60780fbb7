/*
 * Serializable step data: StepRule weights element ids over a step range, StepFilename picks a
 * file by loss count, and StepFileStruct holds a stepList and stepRules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StepRule
{
    public int fromStep;
    public int toStep;
    public int[] elemRatio;
}

[Serializable]
public class StepFilename
{
    public int playCount;
    public string fileName;
}

[Serializable]
public class StepFileStruct
{
	public List<int> stepList;
	public StepRule[] stepRules;
}
