using UnityEngine;

public class PopupController : MonoBehaviour {
	public static PopupController instan;
	[SerializeField]
	private GameObject obj_Popup, obj_ButtonUpdate;
	[SerializeField]
	private TextMesh tex_Popup;
	[HideInInspector]
	public bool isPopup;
	private string linkUpdate;
	private float timeShow;
	private bool isPress;
	private RaycastHit hit;
	void Awake(){
		if (instan == null) {
			instan = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
	}

	public void DisplayPobup(string text){
		tex_Popup.text = text;
		obj_Popup.SetActive (true);
		isPopup = true;
		isPress = false;
		timeShow = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Shows the message with a button that opens the link of the new version.
	/// </summary>
	public void UpgrateGame(string link, string message){
		linkUpdate = link;
		DisplayPobup (message);
		obj_ButtonUpdate.SetActive (true);
	}

	// A popup closes on the release of a click pressed after it showed, so that press was already
	// ignored by every screen that checks isPopup.
	void Update(){
		if (Input.GetMouseButtonDown (0)) {
			isPress = isPopup && Time.realtimeSinceStartup > timeShow;
		}
		if (isPress && Input.GetMouseButtonUp (0) && Camera.main != null) {
			if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
				if (hit.collider.gameObject == obj_ButtonUpdate) {
					Application.OpenURL (linkUpdate);
				} else if (hit.collider.gameObject != obj_Popup) {
					return;
				}
				obj_Popup.SetActive (false);
				obj_ButtonUpdate.SetActive (false);
				isPopup = false;
			}
		}
	}
}
