using UnityEngine;
public class AniControll : MonoBehaviour {
	public GameObject canvasPanel;
	private Animator canvasAni;
	// Use this for initialization
	void Start () {
		// canvasPanel must carry an Animator.
		canvasAni=canvasPanel.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetMoveSpeed(){
		// The canvas Animator plays at 30% speed until something else changes it.
		canvasAni.speed=0.3f;
	}
	
	public void SetButtonRun(){
		canvasAni.SetBool("IsArrive", true);
	}
}
