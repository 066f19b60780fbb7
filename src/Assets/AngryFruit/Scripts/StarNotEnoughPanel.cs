using UnityEngine;

public class StarNotEnoughPanel : SaDialog {

	public GameObject taskPanel;

	// Use this for initialization
	protected new void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClosePanel(){
		Object.Destroy (gameObject);
	}

	/// <summary>
	/// This hands over to the start panel and closes this dialog.
	/// </summary>
	public void OpenTaskPanel(){
		SaUIMgr.Current.SetStartPanel (false);
		Object.Destroy (gameObject);
	}
}
