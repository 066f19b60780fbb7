/*
 * Draws a line from this object toward a target point, holds it briefly, then pulls it back, and
 * finally either clears the linked element or turns it into a bomb. InitLine must be called first,
 * since lineState stays -1 until then and Update does nothing. Update advances one step per frame
 * through state 0 (extend), state 1 (waiting on an Invoke delay) and state 2 (retract). Many lines
 * share one GBombs script, and its vanishList, ObjList, maxDis and lineCtrl collect results across
 * all of them. Effect objects go back to MgrGame's bomb effect pool, chosen by clone name.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineControl : MonoBehaviour {
	
	public GameObject line;
	[HideInInspector]    public GameObject lineEnd;

	Vector3 m_startPos;
	Vector3 m_endPos;

	Vector2 moveV = Vector2.zero;

	int duration;
	int totalCount;

	int lineState = -1;
	LineRenderer render;

	float time = 0.3f;
	GBombs bombsScript;

	[HideInInspector]    public bool isSuperBomb;
	[HideInInspector]    public int lineIndex;

	/// <summary>
	/// totalCount is the number of frame steps: the larger of the x and y distances in 0.32-unit
	/// cells. For an offset of (0.96, 0.32), disX is 3, disY is 1, totalCount is 3 and moveV is
	/// (0.32, 0.1067), so the tip reaches the target after 3 steps.
	/// </summary>
	public void InitLine(Vector3 endPos, GameObject endOBj, GBombs bombs){
		lineState = 0;
		duration = 0;
		m_endPos = endPos;
		bombsScript = bombs;
		render = line.GetComponent<LineRenderer> ();
		m_startPos = transform.position;
		lineEnd = endOBj;
		float unitWidth = 0.32f;
		float disX = Mathf.Abs(m_endPos.x - m_startPos.x) / unitWidth;
		float disY=  Mathf.Abs (m_endPos.y - m_startPos.y) / unitWidth;
		totalCount = (int)((disX >= disY)? disX : disY);
		float dis = Mathf.Sqrt((m_endPos.x - m_startPos.x) * (m_endPos.x - m_startPos.x) + (m_endPos.y - m_startPos.y) * (m_endPos.y - m_startPos.y));
		// Only a strictly longer distance replaces the record, so on a tie the first line keeps
		// lineCtrl.
		if (dis > bombsScript.maxDis) {
			bombsScript.maxDis = dis;
			bombsScript.lineCtrl = this;
		}

		//横纵坐标平均值,保证线速度相同
		moveV = new Vector2 ((m_endPos.x - m_startPos.x) / totalCount, (m_endPos.y-m_startPos.y) / totalCount);

		SetInitPostion ();
	}

	[HideInInspector]    public GIElement linkElement;

	/// <summary>
	/// Both points and the end marker sit on the same point, so the line has zero length until
	/// Update starts drawing it.
	/// </summary>
	void SetInitPostion(){
		Vector3 startPos = new Vector3 (0, 0, -2);
		render.SetPosition (0, startPos);
		Vector3 endPos = new Vector3 (0, 0, -2);
		render.SetPosition (1, endPos);

		lineEnd.transform.position = startPos;
	}

	/// <summary>
	/// Point 0 is the moving tip at start + moveV * duration, and point 1 stays at the start. When
	/// duration equals totalCount, the tip lands exactly on m_endPos.
	/// </summary>
	void SetLinePostion(){
		Vector3 startPos = new Vector3 ( m_startPos.x+ moveV.x * duration, m_startPos.y + moveV.y * duration, 0);
		render.SetPosition (0, startPos);
		Vector3 endPos = new Vector3 (m_startPos.x, m_startPos.y , 0);
		render.SetPosition (1, endPos);
		lineEnd.transform.position = startPos;
	}

	/// <summary>
	/// In the retract phase the far end stays fixed while point 1 moves from the start toward it,
	/// so the line shrinks onto the target.
	/// </summary>
	void SetLinePostionBack(){
		Vector3 startPos = new Vector3 (m_startPos.x + moveV.x * totalCount, m_startPos.y + moveV.y *totalCount, 0);
		render.SetPosition (0, startPos);
		Vector3 endPos = new Vector3 (m_startPos.x + moveV.x * duration, m_startPos.y + moveV.y * duration, 0);
		render.SetPosition (1, endPos);
		lineEnd.transform.position = startPos;
	}

	/// <summary>
	/// Progress is counted in frames, not seconds, so how long the line takes depends on frame
	/// rate. duration runs 1..totalCount while drawing, and the state changes on frame totalCount +
	/// 1.
	/// </summary>
	void Update () {
		if (lineState == -1) {
			return;
		}
		if (lineState == 0) {
			duration++;
			if(duration > totalCount){
				lineState = 1;
				SetElementShake ();
				// State 1 does nothing; after 0.3 seconds BackProcess moves the line into state 2.
				Invoke ("BackProcess", time);
			}else{
				SetLinePostion ();
			}
		} else if (lineState == 2) {
			duration++;
			if(duration > totalCount){
				// Both branches set lineState back to -1, so each line finishes only once.
				if (isSuperBomb) {
					FirstAidPacketChangeElement ();
					lineState = -1;
				} else {
					FlaskBombProcess ();
					lineState = -1;
				}
			}else {
				SetLinePostionBack ();
			}
		}
	}

	void SetElementShake(){
		linkElement.animatorCtrl.PlayAnimation ("lineShake","animation/Shake");
	}

	/// <summary>
	/// Resetting duration restarts the step count for the retract. The colours fade the line from
	/// opaque white to transparent along its length.
	/// </summary>
	void BackProcess(){
		lineState = 2;
		duration = 0;
		render.startColor = Color.white;
		render.endColor = new Color(1,1,1,0);
	}

	/// <summary>
	/// Handles only the vanishList entry whose move element is this line's linked element, then
	/// removes that entry. The line that empties the list also vanishes the bomb itself and pools
	/// the effects 0.03 seconds later.
	/// </summary>
	void FlaskBombProcess(){
		for (int i = 0; i < bombsScript.vanishList.Count; i++) {
			GIElement value = bombsScript.vanishList [i];
			GIElement moveEle = value.GetMoveElement ();
			if (linkElement == moveEle) {
				linkElement.animatorCtrl.PlayAnimation ("Idle","animation/Idle");
				// An entry with a gElement vanishes its whole selfList chain; otherwise only the
				// single element is vanished.
				if (value.gElement) {
					GUtils.VanishChainProcess (moveEle.gElement.selfList);
				} else {
					List<GIElement> selfEles = new List<GIElement> ();
					selfEles.Add (value);
					GUtils.VanishChainProcess (selfEles);
				}
				bombsScript.vanishList.RemoveAt (i);
				break;
			}
		}

		if (bombsScript.vanishList.Count == 0) {
			bombsScript.animatorCtrl.PlayAnimation ("vanish","animation/Vanish");
			bombsScript.BrokeCheckProcessDeep ();
			bombsScript.DeleteElement ();
			Invoke ("ClearObjList", 0.03f);
		}
	}

	/// <summary>
	/// Clone names that match none of these fall back to pool id 0.
	/// </summary>
	void PutEffectIntoPoll(GameObject obj){
		if (obj) {
			//pool ids
			int poolId = 0;
			if (obj.name == ("E_line_star(Clone)")) {
				poolId = (int)TObjectBomb.VERTICAL_BOMB_V;
			} else if (obj.name == ("E_line(Clone)")) {
				poolId = (int)TObjectBomb.VERTICAL_BOMB_H;
			} else if (obj.name == ("E_line_end(Clone)")) {
				poolId = (int)TObjectBomb.VERTICAL_BOMB_END;

			} else if (obj.name == ("E_line_star2(Clone)")) {
				poolId = (int)TObjectBomb.VERTICAL_COMPOUND_BOMB_V;
			} else if (obj.name == ("E_line2(Clone)")) {
				poolId = (int)TObjectBomb.VERTICAL_COMPOUND_BOMB_H;
			} else if (obj.name == ("E_line_end2(Clone)")) {
				poolId = (int)TObjectBomb.VERTICAL_COMPOUND_BOMB_END;
			}

			MgrGame.Instance.bombEffectPools.PutObject (obj, poolId);
		}
	}

	/// <summary>
	/// Hides the renderers on this line's two objects and their children without removing them from
	/// ObjList.
	/// </summary>
	void ResetLineGameObject(){
		for (int i = 0; i < bombsScript.ObjList.Count; i++) {
			if (bombsScript.ObjList[i] == gameObject || bombsScript.ObjList[i] == lineEnd){
				if (bombsScript.ObjList [i].GetComponent<Renderer> () != null) {
					bombsScript.ObjList [i].GetComponent<Renderer> ().enabled = false;
				}
				Renderer[] rs = bombsScript.ObjList [i].GetComponentsInChildren<Renderer>();
				for (int j = 0; j < rs.Length; j++) {
					rs [j].enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Returns only this line's own object and end marker to the pool, not the rest of ObjList.
	/// </summary>
	void DestoryLineGameObject(){
		for (int i = 0; i < bombsScript.ObjList.Count; i++) {
			if (bombsScript.ObjList[i] == gameObject || bombsScript.ObjList[i] == lineEnd){
				PutEffectIntoPoll (bombsScript.ObjList[i]);
			}
		}
	}

	/// <summary>
	/// Looks at the board cell of the linked element; an empty or missing cell just pools this
	/// line's objects. By default the cell element is the first entry, but when that entry is a
	/// GWall and the second is a GChain or a type-1 GWoodIceSoil, the second entry is used. The
	/// linked element is swapped for a new bomb, which is queued in changeToBombByAidList.
	/// linkElement then points at that bomb so FirstAidPacketBombProcess can find it.
	/// </summary>
	void FirstAidPacketChangeElement(){
		List<GIElement> gList = MgrGame.Instance.elements [linkElement.row] [linkElement.column];
		if (gList == null || gList.Count == 0) {
			DestoryLineGameObject ();
			return;
		}

		GIElement cellElement = gList [0];
		if (gList [0].GetComponent<GWall> () != null && gList.Count > 1 && gList [1]) {
			if (gList [1].GetComponent<GChain> () != null
				|| (gList [1].GetComponent<GWoodIceSoil> () != null
					&& gList [1].GetComponent<GWoodIceSoil> ().type == 1)) {
				cellElement = gList [1];
			}
		}
		GIElement moveEle = GUtils.AddBombAnimation (linkElement, 0,true);

		if (linkElement.GetComponent<GButterfly> () != null) {
			linkElement.GetComponent<GButterfly> ().BrokenProcess (linkElement);
		} else {
			linkElement.DeleteElement ();
			linkElement.animatorCtrl.PlayAnimation ("vanish", "animation/Vanish");
		}
		// A separate cell element that has already vanished is deleted and its GameObject
		// destroyed.
		if (linkElement != cellElement) {
			if (cellElement.vanished) {
				cellElement.DeleteElement ();
				GameObject.Destroy (cellElement.gameObject);
			}
		}

		moveEle.gameObject.GetComponent<GBombs>().isChangedBomb = true;
		MgrGame.Instance.changeToBombByAidList.Add (moveEle);
		linkElement = moveEle;
		moveEle.animatorCtrl.lastLine = this;
	}

	public void FirstAidPacketProcessBeforeBomb(){
		//AidPacket timeDelayAid
		Invoke ("FirstAidPacketBombProcess",0.4f);
	}

	/// <summary>
	/// Marks this line's converted bomb as bombing and removes it from the shared list. The
	/// isStartVanish guard lets only the first caller vanish the parent bomb. The call that empties
	/// the list clears magicBreakTrans and pools every effect.
	/// </summary>
	void FirstAidPacketBombProcess(){
		for (int i = 0; i < MgrGame.Instance.changeToBombByAidList.Count; i++) {
			GIElement value = MgrGame.Instance.changeToBombByAidList[i];
			if (linkElement == value) {
				value.GetComponent<GBombs> ().isbombing = true;
				MgrGame.Instance.changeToBombByAidList.RemoveAt (i);
				break;
			}
		}

		if (!bombsScript.isStartVanish) {
			bombsScript.isStartVanish = true;
			bombsScript.animatorCtrl.PlayAnimation ("vanish","animation/Vanish");
			bombsScript.BrokeCheckProcessDeep ();
			bombsScript.DeleteElement ();
		}

		if (MgrGame.Instance.changeToBombByAidList.Count == 0) {
			MgrGame.Instance.magicBreakTrans = false;
			ClearObjList ();
		}
	}

	/// <summary>
	/// Pools every object in the shared ObjList, including those that belong to other lines.
	/// </summary>
	void ClearObjList (){
		for (int i = 0; i < bombsScript.ObjList.Count; i++) {
			PutEffectIntoPoll(bombsScript.ObjList[i]);
		}
	}
}
