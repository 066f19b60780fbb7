/*
 * Base for match-clearing components; each enabled instance registers itself with MgrGame and is
 * removed again when disabled. CheckVanishByNum takes the element groups GMapAnalysis reports for
 * a given size, advances the combo counter and plays its sound. For each group it picks a bomb
 * cell and a score cell, tags each element with a bomb type and the score multiplier, and passes
 * the group to GUtils.VanishChainProcess. When anything cleared, it resets the swapped pair and
 * asks MgrGame to analyse the board again. Vanish is a hook that returns false unless overridden.
 */
using UnityEngine;
using System.Collections.Generic;

public class GIVanish : GIPriority
{
    /// <summary>
    /// Registration is skipped whenever MgrGame.Instance is null.
    /// </summary>
    protected void OnEnable()
    {
        if (null != MgrGame.Instance)
        {
            MgrGame.Instance.AddVanish(this);
        }
    }
    protected void OnDisable()
    {
        if (null != MgrGame.Instance)
        {
            MgrGame.Instance.RemoveVanish(this);
        }
    }

    /// <summary>
    /// Returns null for groups of 3 or fewer. Otherwise it uses whatever
    /// GUtils.GetCreateBombElement finds for the touched element, then for the swap target. Failing
    /// both, it picks a random cell from the group.
    /// </summary>
    public GIElement GetBombElement(List<GIElement> vList, int num)
    {
        GIElement bombE = null;
        if (num > 3)
        {
            if (bombE == null && MgrGame.Instance.exchangeTouch != null)
            {
                bombE = GUtils.GetCreateBombElement(MgrGame.Instance.exchangeTouch, vList);
            }
            if (bombE == null && MgrGame.Instance.exchangeTo != null)
            {
                bombE = GUtils.GetCreateBombElement(MgrGame.Instance.exchangeTo, vList);
            }
            
            if (bombE == null)
            {
                int cIndex = 0;
                bool canPlace = true;
                while (canPlace)
                {
                    // Random.Range with int bounds excludes the maximum: num 4 picks index 0–2,
                    // num 5 picks 1–2, num 6 always picks 2, and num 7 picks 1–4. For any other
                    // num, cIndex keeps its previous value, starting at 0.
                    if (num == 4)
                    {
                        cIndex = Random.Range(0, 3);
                    }
                    else if (num == 5)
                    {
                        cIndex = Random.Range(1, 3);
                    }
                    else if (num == 6)
                    {
                        cIndex = Random.Range(2, 3);
                    }
                    else if (num == 7)
                    {
                        cIndex = Random.Range(1, 5);
                    }

                    int cRow = vList[cIndex].row;
                    int cColumn = vList[cIndex].column;
                    // A cell is accepted only if no other element with a gElement shares the same
                    // board position; the loop repeats until a candidate passes.
                    bool isCoverOtherElem = false;
                    List<GIElement> elems = MgrGame.Instance.elements[cRow][cColumn];
                    if (elems != null && elems.Count > 0)
                    {
                        for (int i = 0; i < elems.Count; i++)
                        {
                            if (vList[cIndex] != elems[i] && elems[i].gElement != null)
                            {
                                isCoverOtherElem = true;
                                break;
                            }
                        }
                    }

                    if (!isCoverOtherElem)
                    {
                        canPlace = false;
                    }
                }


                bombE = vList[cIndex];
            }
        }

        return bombE;
    }


    /// <summary>
    /// Groups of 4 or more reuse GetBombElement. Smaller groups prefer the swapped elements in the
    /// same order and otherwise take the second element in the list.
    /// </summary>
    public GIElement GetScoreElemet(List<GIElement> vList, int num)
    {
        GIElement scoreElem = null;
        if (num > 3)
        {
            scoreElem = GetBombElement(vList, num);
        }
        else
        {
            if (scoreElem == null && MgrGame.Instance.exchangeTouch != null)
            {
                scoreElem = GUtils.GetCreateBombElement(MgrGame.Instance.exchangeTouch, vList);
            }
            if (scoreElem == null && MgrGame.Instance.exchangeTo != null)
            {
                scoreElem = GUtils.GetCreateBombElement(MgrGame.Instance.exchangeTo, vList);
            }
            if (scoreElem == null)
            {
                scoreElem = vList[1];
            }
        }
        return scoreElem;
    }

    /// <summary>
    /// True if every element shares the first element's row, or else its column. A single-element
    /// list counts as a line.
    /// </summary>
    public bool IsSameLineOrRow(List<GIElement> vList)
    {
        bool isSameLine = true;
        int cRow = vList[0].row;
        int cColumn = vList[0].column;
        for (int i = 1; i < vList.Count;i++ )
        {
            if(vList[i].row != cRow)
            {
                isSameLine = false;
                break;
            }
        }

        if (isSameLine)
        {
            return isSameLine;
        }

        isSameLine = true;
        for (int i = 1; i < vList.Count; i++)
        {
            if (vList[i].column != cColumn)
            {
                isSameLine = false;
                break;
            }
        }
       
        return isSameLine;
    }

    public bool CheckVanishByNum(int num)
    {
        bool isVanished = false;
        List<List<GIElement>> vList = GMapAnalysis.Instance.GetVanishElementByNum(num);
		if (vList.Count > 0)
        {
			isVanished = true;
            // comboTimes rises once per call that finds groups. While the game is in the OnGame
            // state, counts 2 to 9 play their matching sound, anything above 9 plays combo_10, and
            // 1 plays nothing.
            MgrGame.Instance.comboTimes++;
            if (MgrGame.Instance.GameState == (int)GameDefine.MgrGameState.OnGame)
            {
                if (MgrGame.Instance.comboTimes == 2)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_2]);
                }
                else if (MgrGame.Instance.comboTimes == 3)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_3]);
                }
                else if (MgrGame.Instance.comboTimes == 4)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_4]);
                }
                else if (MgrGame.Instance.comboTimes == 5)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_5]);
                }
                else if (MgrGame.Instance.comboTimes == 6)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_6]);
                }
                else if (MgrGame.Instance.comboTimes == 7)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_7]);
                }
                else if (MgrGame.Instance.comboTimes == 8)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_8]);
                }
                else if (MgrGame.Instance.comboTimes == 9)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_9]);
                }
                else if (MgrGame.Instance.comboTimes > 9)
                {
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameDefine.SoundIndex.combo_10]);
                }
            }
            if (isVanished)
            {
                GUtils.LevelCountUpdate();
            }
            for (int i = 0; i < vList.Count; i++)
            {
                List<GIElement> vElems = vList[i];
                GIElement bombE = GetBombElement(vElems, num);
                // For groups of 4 or more, the score cell is the bomb cell itself.
                GIElement scoreElem = num > 3 ? bombE : GetScoreElemet(vElems, num);

                // Base score per group: 30 for 3, 50 for 4, 100 for 5 in a straight line, 70 for 5
                // in another shape, and 150 for 6 or more. A straight 5 on combo 2 therefore
                // scores 100 × 2 = 200. The value is set only while visiting elements whose
                // gElement is not null.
                int scoreMul = 30;
                // Reads vElems by index up to num, so every group must hold at least num elements.
                for (int j = 0; j < num; j++)
                {
                    GIElement vE = vElems[j];
                    GElement e = vE.gElement;
                    if (e != null)
                    {
                        if (num > 3)
                        {
                            // An element that already has a bomb target keeps it; in groups of 3,
                            // any earlier bomb tag and type are cleared.
                            if (e.bombElem == null)
                            {
                                e.bombElem = bombE;
                            }
                            if (num == 4)
                            {
                                e.cBombIndex = (int)GameDefine.EbombType.BlastSingeLine;
                                scoreMul = 50;
                            }
                            else if (num == 5)
                            {
                                bool isSameLine = IsSameLineOrRow(vElems);
                                if (isSameLine)
                                {
                                    e.cBombIndex = (int)GameDefine.EbombType.BlastSameKind;
                                    scoreMul = 100;
                                }
                                else
                                {
                                    e.cBombIndex = (int)GameDefine.EbombType.BlastButterfly;
                                    scoreMul = 70;
                                }

                            }
                            else
                            {
                                e.cBombIndex = (int)GameDefine.EbombType.BlastAddSingle;
                                scoreMul = 150;
                            }
                        }
                        else
                        {
                            if (e.bombElem != null)
                            {
                                e.bombElem = null;
                                e.cBombIndex = 0;
                            }
                        }
                    }
                }

                // Unity's object truth test also treats destroyed components as false.
                if (scoreElem && scoreElem.gElement)
                {
                    scoreMul *= MgrGame.Instance.comboTimes;
                    scoreElem.gElement.normalScore = scoreMul;
                }

                GUtils.VanishChainProcess(vElems);

            }
        }
		

        if (isVanished)
        {
            MgrGame.Instance.isElementVanished = true;
            // Clearing the swapped pair stops later checks in the same cascade from placing bombs
            // on those cells.
            MgrGame.Instance.exchangeTouch = null;
            MgrGame.Instance.exchangeTo = null;
            MgrGame.Instance.needToAnalysis = true;
        }

        return isVanished;
    }

    public virtual bool Vanish()
    {
        return false;
    }
}
