using UnityEngine;

public class SoundController : MonoBehaviour {
	public static SoundController instan;
	[SerializeField]
	private AudioSource audioSource;
	void Awake(){
		if (instan == null) {
			instan = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
		audioSource.mute = PlayerPrefs.GetInt ("SoundOff", 0) == 1;
	}

	public void PlaySound(TypeOnOffSound type, AudioClip clip){
		if (!audioSource.mute) {
			audioSource.PlayOneShot (clip);
		}
	}

	/// <summary>
	/// Turns all sound off or back on; the choice is kept for the next run.
	/// </summary>
	public void InvertVolumSound(TypeOnOffSound type){
		if (type == TypeOnOffSound.AllSound) {
			audioSource.mute = !audioSource.mute;
			PlayerPrefs.SetInt ("SoundOff", audioSource.mute ? 1 : 0);
		}
	}
}
