/*
 * Drives one germ on the board. InitGermSpine places it at a free random spot, applies its colour
 * skin and looping idle animation, and starts two timer chains. One chain drops filth every 8 or 9
 * seconds while the game state is 1 and fewer than 10 filth exist. The other moves the germ in
 * small eased hops that stay inside a band above the mouth. GermBombProcess plays the explosion,
 * and when that animation completes the germ leaves MgrGame's germ list, cancels every pending
 * Invoke and goes back to the pool.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class GermSpineControl : MonoBehaviour
{
	[HideInInspector]
	public int skinIndex;
	[HideInInspector]
	public SkeletonAnimation germAnim;
	[HideInInspector]
	public bool isHit;
	/// <summary>
	/// Prefab spawned as filth; it needs a GermFilthControl, because that component is added to
	/// MgrGame's filth list.
	/// </summary>
	public GameObject filthP;

	private void Awake()
	{
		germAnim = base.GetComponent<SkeletonAnimation>();
		// Every finished animation pass goes to CompleteProcess, which acts only on explosions.
		germAnim.state.Complete += (a) => { CompleteProcess(); };
		isHit = false;
	}

	/// <summary>
	/// Called when a germ is taken from the pool. Clearing isHit lets the movement loop run again.
	/// </summary>
	public void InitGermSpine(int index)
	{
		skinIndex = index;
		isHit = false;
		SetPos();
		SkinIndexSet();
		SetCreateFilth();
	}

	private void SetCreateFilth()
	{
		// Integer Random.Range excludes its maximum, so the delay is 8 or 9 seconds.
		float time = UnityEngine.Random.Range(8, 10) / 1f;
		Invoke("CreateFilthProcess", time);
	}

	private void CreateFilthProcess()
	{
		// This is rescheduled first so the chain keeps running even when the checks below skip
		// this round.
		SetCreateFilth();
        if (MgrGame.Instance.GameState != 1) {
            return;
        }
		if (MgrGame.Instance.germFilthListInGame.Count >= 10) {
			return;
		}
		GameObject filth = UnityEngine.Object.Instantiate(filthP);
		// Filth drops at the germ's x and y with z 0, under the germ's own parent.
		filth.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0);
		filth.transform.parent = base.transform.parent.transform;
		MgrGame.Instance.germFilthListInGame.Add(filth.GetComponent<GermFilthControl>());
		// Any pending hop is cancelled and a new one starts at once.
		CancelInvoke("GermMove");
		GermMove();
	}

	private string ani;

	private void SkinIndexSet()
	{
		// If skinIndex is outside 0..6, the orange idle animation plays on whatever skin
		// initialSkinName already held.
		ani = "daiji_Orange";
		if (skinIndex == 0) {
			germAnim.initialSkinName = "xijun_Orange";
			ani = "daiji_Orange";
		} else if (skinIndex == 1) {
			germAnim.initialSkinName = "xijun_green";
			ani = "daiji_green";
		} else if (skinIndex == 2) {
			germAnim.initialSkinName = "xijun_purple";
			ani = "daiji_purple";
		} else if (skinIndex == 3) {
			germAnim.initialSkinName = "xijun_red";
			ani = "daiji_red";
		} else if (skinIndex == 4) {
			germAnim.initialSkinName = "xijun_blue";
			ani = "daiji_blue";
		} else if (skinIndex == 5) {
			germAnim.initialSkinName = "xijun_yellow";
			ani = "daiji_yellow";
		} else if (skinIndex == 6) {
			// The boss skin follows the task id, and taskId2 wins when it is above 14. Ids other
			// than 15, 16 or 17 leave initialSkinName unchanged.
			int bossId = SaUIMgr.Current.lBaseData.taskId1;
			if (SaUIMgr.Current.lBaseData.taskId2 > 14) {
				bossId = SaUIMgr.Current.lBaseData.taskId2;
			}
			if (bossId == 15) {
				germAnim.initialSkinName = "xijun_black1";
			} else if (bossId == 16) {
				germAnim.initialSkinName = "xijun_black2";
			} else if (bossId == 17) {
				germAnim.initialSkinName = "xijun_black3";
			}
			ani = "daiji_black";
			base.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		germAnim.skeleton.SetToSetupPose();
		germAnim.skeleton.SetSkin(germAnim.initialSkinName);
		germAnim.state.SetAnimation(0, ani, true);
		germAnim.state.TimeScale = 0.75f;
		germAnim.loop = true;
		// Values 30..99 give a delay of 0.30 to 0.99 s before SetSpineTimeScale starts the
		// movement loop.
		float time = UnityEngine.Random.Range(30, 100) / 100f;
		Invoke("SetSpineTimeScale", time);
	}

	private void SetSpineTimeScale()
	{
		germAnim.state.TimeScale = 0.75f;
		ContineMove();
	}

	private void GermMove()
	{
        // A hit germ schedules nothing more, which ends the GermMove/ContineMove loop.
        if (isHit) {
            return;
        }
		int lit = 10;
		float lmp = MgrGame.Instance.mouthSpine.transform.localPosition.y + 0.9f;
		// The offsets run from -0.10 to 0.09, and a hop lasts 1.0 to 2.9 s.
		float xPos = UnityEngine.Random.Range(-lit, lit) / 100f;
		float yPos = UnityEngine.Random.Range(-lit, lit) / 100f;
		float time = UnityEngine.Random.Range(10, 30) / 10.0f;
		// The y step is clamped so the germ ends inside [4 + lmp, 5.2 + lmp]; x is not clamped.
		// For example, with lmp 0, a germ at y 4.05 and yPos -0.08 gives cYPos 3.97, so yPos
		// becomes -0.05 and the germ stops at 4.0.
		float cYPos = base.transform.localPosition.y + yPos;
		float lMinY = 4f + lmp;
		if (cYPos < lMinY) {
			yPos = lMinY - base.transform.localPosition.y;
		}
		float lMaxY = 5.2f + lmp;
		if (cYPos > lMaxY) {
			yPos = lMaxY - base.transform.localPosition.y;
		}
        // MoveBy is relative. When it finishes, iTween calls ContineMove on this object, which
        // closes the loop.
        iTween.MoveBy(
            gameObject,
            iTween.Hash("x", xPos, "y", yPos, "time", time, "easeType", "easeOutCubic", "loopType", "none", "oncomplete", "ContineMove", "oncompletetarget", gameObject)
        );
	}

	private void ContineMove()
	{
		// The germ waits 2.0 to 4.9 s between hops.
		float time = UnityEngine.Random.Range(20, 50) / 10f;
		Invoke("GermMove", time);
	}

	/// <summary>
	/// This is a box test rather than a distance: it returns true when any listed germ lies within
	/// 0.4 on both x and y.
	/// </summary>
	private bool CheckGermOverlay(float xPos, float yPos)
	{
		float minGap = 0.4f;
		for (int i = 0; i < MgrGame.Instance.germListInGame.Count; i++) {
			GermSpineControl germControl = MgrGame.Instance.germListInGame[i];
			float x = germControl.transform.localPosition.x - xPos;
			float y = germControl.transform.localPosition.y - yPos;
			x = (x >= 0) ? x : -x;
			y = (y >= 0) ? y : -y;
			if (x < minGap && y < minGap) {
				return true;
			}
		}
		return false;
	}

	private void SetPos()
	{
		bool isSet = true;
		float xPos = 0;
		float yPos = 0;
		float lmp = MgrGame.Instance.mouthSpine.transform.localPosition.y + 0.9f;
		// Draws spots until one passes CheckGermOverlay.
		while (isSet) {
			// Values 0..25 pick area 0, 26..50 area 3, 51..75 area 2 and 76..99 area 1, so each
			// area gets about a quarter.
			int getIndex = UnityEngine.Random.Range(0, 100);
			int index = 0;
			if (getIndex > 75) {
				index = 1;
			} else if (getIndex > 50) {
				index = 2;
			} else if (getIndex > 25) {
				index = 3;
			}
			float minXPos = GData.germAreaPos[index, 0];
			float minYPos = GData.germAreaPos[index, 1];
			float xLength = GData.germArea[index, 0];
			float yLength = GData.germArea[index, 1];
			// Float Random.Range is inclusive, so the spot lies within ±length of germAreaPos; on
			// y it is also shifted by the mouth height.
			xPos = minXPos + UnityEngine.Random.Range(-xLength, xLength);
			yPos = minYPos + UnityEngine.Random.Range(-yLength, yLength) + lmp;
			if (!CheckGermOverlay(xPos, yPos)) {
				isSet = false;
			}
		}
		base.transform.localPosition = new Vector3(xPos, yPos, -1);
		// With worldPositionStays false, the local position just set is kept, now relative to
		// elementLayer.
		base.transform.SetParent(MgrGame.Instance.elementLayer.transform, false);
	}

	public void GermBombProcess()
	{
        string ani = "baozha_Orange";
		if (skinIndex == 0) {
			ani = "baozha_Orange";
		} else if (skinIndex == 1) {
			ani = "baozha_green";
		} else if (skinIndex == 2) {
			ani = "baozha_purple";
		} else if (skinIndex == 3) {
			ani = "baozha_red";
		} else if (skinIndex == 4) {
			ani = "baozha_blue";
		} else if (skinIndex == 5) {
			ani = "baozha_yellow";
		} else if (skinIndex == 6) {
			ani = "baozha_black";
		}
		// The explosion plays once, and its completion triggers the cleanup in CompleteProcess.
		germAnim.state.SetAnimation(0, ani, false);
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundGermDie], null, 1);
	}

	private void CompleteProcess()
	{
        string aniName = germAnim.state.GetCurrent(0).Animation.Name;
		// All animation names here have at least 6 characters. The prefix "baozha" marks an
		// explosion, while idle passes give "daiji_" and are ignored.
		string subAniName = aniName.Substring(0, 6);
        if (subAniName == "baozha") {
			for (int i = 0; i < MgrGame.Instance.germListInGame.Count; i++) {
				GermSpineControl gControl = MgrGame.Instance.germListInGame[i];
				if (gControl == this) {
					MgrGame.Instance.germListInGame.RemoveAt(i);
					break;
				}
			}
			// Cancels the filth, movement and time-scale timers before pooling, so a recycled germ
			// starts with none pending.
			base.CancelInvoke();
			MgrGame.Instance.germPool.PutObject(gameObject);
			MgrGame.Instance.RefreshGermProcess(skinIndex);
		}
	}
}
