/*
 * Handles taps on the gift screen by raycasting from the camera and dispatching on the hit
 * object's name to the video, share and daily gift actions. The money label is refreshed every
 * frame, and rewards are routed through AdController's addMoney delegate to AddMoney, which saves
 * and redisplays the balance. The share and daily gifts are gated by static flags that Start
 * enables when CheckClickDayed finds a new day, and claiming either stores today's day and month.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ButtonGifts : MonoBehaviour {
	[SerializeField]
	private Camera camera;
	[SerializeField]
	private TextMeshPro tex_Money;
	private RaycastHit hit;
	/// <summary>
	/// Static, so a spent claim stays spent when this scene reloads within one session; Start can
	/// only turn the flags on.
	/// </summary>
	private static bool isShareGift = false;
	private static bool isDayGift = false;
	[SerializeField]
	private GameObject obj_BShare;
	[SerializeField]
	private GameObject obj_BDay;
	void Start(){
		if (CheckClickDayed ()) {
			isShareGift = true;
			isDayGift = true; 
		}
	}

	void Update(){
		tex_Money.text = "($) " + SaveGame.GetMoneyInGame ();
		if(Input.GetMouseButtonDown(0)){
			if(PopupController.instan.isPopup){
				return;
			}
			Ray ray = camera.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				string str_Name = hit.collider.gameObject.name;
				if (str_Name == "B_Video") {
					SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle,GetAudioClip.instan.clip_Select);
					// The video is only requested after CheckInterNet's request succeeds.
					StartCoroutine (CheckInterNet ());
				} else if (str_Name == "B_Share") {
					SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle,GetAudioClip.instan.clip_Select);
					// Claiming the share gift also stores today's date, so both gifts wait until
					// CheckClickDayed sees a later day on a future Start.
					if(isShareGift){
						isShareGift = false;
						AdController.instan.addMoney = AddMoney;
						AdController.instan.Share();
						SaveGame.SetDay(System.DateTime.Now.Day);
						SaveGame.SetMonth(System.DateTime.Now.Month);
					}else {
						PopupController.instan.DisplayPobup(TypeText.str_GirdDay);
					}
				} else if (str_Name == "B_Day") {
					SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle,GetAudioClip.instan.clip_Select);
					if(isDayGift){
						isDayGift = false;
						// The daily gift is paid directly through SaveGame; the addMoney
						// assignment only affects later ad payouts.
						AdController.instan.addMoney = AddMoney;
						SaveGame.AddMoneyInGame(SpecialParameters.moneyGiftDay);
						SaveGame.SetDay(System.DateTime.Now.Day);
						SaveGame.SetMonth(System.DateTime.Now.Month);
						PopupController.instan.DisplayPobup(""+ System.DateTime.Now.Year + " - " + System.DateTime.Now.Month + " - " +System.DateTime.Now.Day + "                                    You have been rewarded "  + SpecialParameters.moneyGiftDay + "$"  );
					}else {
						PopupController.instan.DisplayPobup(TypeText.str_GirdDay);
					}			
				}
			}
		}
	}
	/// <summary>
	/// Uses a request to the ranking service as a connectivity test; any request error shows the
	/// no-internet popup instead of the video.
	/// </summary>
	IEnumerator CheckInterNet(){
		string url = "http://game-api.example/pririvel_php/Services/Rank_top.php?pId=6868&limit=10";
		WWW www = new WWW (url);
		yield return www; 
		if (www.error == null) {
			AdController.instan.addMoney = AddMoney;
			AdController.instan.ShowVideo();
		} else {
			PopupController.instan.DisplayPobup(TypeText.str_InterNet);
		}
	}

	private void AddMoney(int money){
		SaveGame.AddMoneyInGame (money);
		tex_Money.text = "($) " + SaveGame.GetMoneyInGame ();
	}

	/// <summary>
	/// True when the month differs from the saved one, or the day is later within the same month;
	/// e.g. saved day 3 and today day 4 of that month gives true, day 3 gives false. With nothing
	/// saved the month reads 0 and never matches, so the first run returns true.
	/// </summary>
	private bool CheckClickDayed(){
		int day = System.DateTime.Now.Day;
		int month = System.DateTime.Now.Month;

		if (month != SaveGame.GetMonth ()) {
			return true;
		} else if (month == SaveGame.GetMonth ()) {
			if (day > SaveGame.GetDay ()) {
				return true;
			}
		} 
		return false;
	}
	/// <summary>
	/// With no object given, toggles the colliders of both the day and share buttons; otherwise
	/// only that object's collider.
	/// </summary>
	private void OnOffButtonGirf(bool isOn, GameObject obj = null){
		if (obj == null) {
			obj_BDay.GetComponent<BoxCollider> ().enabled = isOn;
			obj_BShare.GetComponent<BoxCollider> ().enabled = isOn;
		} else {
			obj.GetComponent<BoxCollider> ().enabled = isOn;
		}
	}
}
