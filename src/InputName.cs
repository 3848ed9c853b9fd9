/*
 * Handles name entry at game over. Start shows the saved name and a HIGH SCORE or GAME OVER title,
 * and submits the score at once if the ChuaDoiTenKhongSubmit pref was already set. Clicking the
 * object opens the on-screen keyboard. Update copies its text into the label every frame. When
 * editing finishes, it saves the name, submits the score and sets that pref.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputName : MonoBehaviour
{
    [SerializeField]
    private TextMesh text_Name, text_GameOver;
    [SerializeField]
    private GameObject obj_Wink;
    private TouchScreenKeyboard keyboard;
    public string inputText = "Input Name";
    private bool isCheckKeyboard;

    void Start()
    {
        obj_Wink.SetActive(true);
        inputText = SaveGame.GetNameClient();
        text_Name.text = inputText;
        // Uses >= because AddScore already raised the saved high score during play, so a new
        // record equals it here.
        if (GameController.instan.GetScoreCurrent() >= SaveGame.GetHighScore())
        {
            text_GameOver.text = "HIGH SCORE";
        }
        else text_GameOver.text = "GAME OVER";
        
        if (PlayerPrefs.GetInt("ChuaDoiTenKhongSubmit", 0) != 0)
        {
            StartCoroutine(SubmitScore(GameController.instan.GetScoreCurrent(), inputText));
        }
    }
    void OnMouseDown()
    {
        obj_Wink.SetActive(false);
        keyboard = TouchScreenKeyboard.Open(inputText, TouchScreenKeyboardType.NamePhonePad, false);
        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
    }
    void Update()
    {
        text_Name.text = inputText;
        if (keyboard != null)
        {
            inputText = keyboard.text;
            if (keyboard.done && !isCheckKeyboard)
            {
                // isCheckKeyboard stops a finished keyboard from submitting every frame. It is
                // cleared again while the keyboard is active, allowing one submit per edit.
                isCheckKeyboard = true;
                SaveGame.SetNameClient(inputText);
                StartCoroutine(SubmitScore(GameController.instan.GetScoreCurrent(), inputText));
                PlayerPrefs.SetInt("ChuaDoiTenKhongSubmit", 1);
            }
            if (keyboard.active)
            {
                isCheckKeyboard = false;
            }
        }
        
    }
    IEnumerator SubmitScore(int score, string name)
    {
        JsonAd jsonAd = new JsonAd();
        // The name is URL-escaped, with null sent as empty. A failed request only shows the submit
        // popup and is not retried here.
        string url = "http://scores.example/game_php/Services/Rank_postion.php?timeStamp=13789409" +
            "&uOS=Android&pId=" + jsonAd.pId + "&tId=" + jsonAd.tId + "&uName=" + WWW.EscapeURL(name ?? "") + "&uScore=" + score + "&uId=" + SystemInfo.deviceUniqueIdentifier +
                    "&uAvatar=123&uFacebookId=123456";
        print("Url: " + url);
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            print("Da Submit");
        }
        else
        {
            PopupController.instan.DisplayPobup(TypeText.str_Submit);
        }
    }
}
