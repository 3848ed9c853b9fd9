using UnityEngine;

public class GetAudioClip : MonoBehaviour {
	public static GetAudioClip instan;
	public AudioClip clip_Select, clip_ChoseRightPikachu, clip_WrongPikachu, clip_Finish, clip_LevelClear, clip_Random;
	void Awake(){
		if (instan == null) {
			instan = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
	}
}
