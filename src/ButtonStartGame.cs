/*
 * Runs the start screen. Start picks the theme and which shop button to show. A coroutine then
 * probes the network to place those buttons and request a banner. Update casts a ray for each left
 * click and dispatches on the hit GameObject's name, matched against the ButtonSceneStart
 * constants. Clicks are ignored while the shop object is active or a popup is open. The start
 * button hides the banner and loads the PlayGame scene after a short wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonSceneStart
{
    /// <summary>
    /// Each constant is compared with the name of the GameObject a click ray hits, so renaming a
    /// scene object disconnects its button.
    /// </summary>
    public static string b_Start = "SG", b_Rank = "R", b_OffPobup = "OffR", b_Help = "H", b_Shop = "Sh", b_Sound="So", b_Gift="G";
}
public class ButtonStartGame : MonoBehaviour
{
    RaycastHit hit;
    [SerializeField]
    private GameObject obj_Shop, obj_Rank, obj_Gift, obj_Help, obj_changSceneAnimation, obj_ButtonChangePos, obj_ButtonShopOff;
    [SerializeField]
    private Transform tra_posWhenOnBanner, tra_PosWhenOffBanner;
    [SerializeField]
    private Sprite spr_SoundOn, spr_SoundOff;
    private AudioClip clip_Select;
	// Use this for initialization
	void Start () {
        StartCoroutine(CheckInterNet());
        print("isShop: " + AdController.instan.isOffShop);
        // With the shop off, theme 2 is set on every launch. Otherwise theme 3 is set only once,
        // while the TheFistInstartApp pref is still 0, so later theme changes survive restarts.
        if (AdController.instan.isOffShop)
        {
            SaveGame.SetThemes(2);
            obj_ButtonChangePos.SetActive(false);
            obj_ButtonShopOff.SetActive(true);
        }
        else
        {
            obj_ButtonChangePos.SetActive(true);
            obj_ButtonShopOff.SetActive(false);
            if (PlayerPrefs.GetInt("TheFistInstartApp", 0) == 0)
            {
                SaveGame.SetThemes(3);
                PlayerPrefs.SetInt("TheFistInstartApp", 1);
            }
        }
        
        clip_Select = GetAudioClip.instan.clip_Select;
	}
    IEnumerator CheckInterNet()
    {
        string url = "https://www.google.com.vn";
        WWW www = new WWW(url);
        yield return www;
        // Any successful fetch of the fixed page counts as online and requests the banner. On an
        // error, no banner is requested and both buttons take the no-banner position.
        if (www.error == null)
        {
            AdController.instan.ShowBanner();
            obj_ButtonChangePos.transform.position = tra_posWhenOnBanner.position;
            obj_ButtonShopOff.transform.position = tra_posWhenOnBanner.position;
        }
        else
        {
            obj_ButtonChangePos.transform.position = tra_PosWhenOffBanner.position;
            obj_ButtonShopOff.transform.position = tra_PosWhenOffBanner.position;
        }
    }
	// Update is called once per frame
	void Update () {
        // Skipped while the shop panel is open, so clicks do not reach the buttons behind it.
        if (Input.GetMouseButtonDown(0) && !obj_Shop.active)
        {
            if (PopupController.instan.isPopup) return;
            Camera cam;
            // With two or more cameras, the ray comes from the second entry of Camera.allCameras;
            // otherwise it comes from the main camera.
            if (Camera.allCameras.Length >= 2) cam = Camera.allCameras[1];
            else cam = Camera.main;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {

                string str = hit.collider.gameObject.name;
                GameObject obj = hit.collider.gameObject;
                if (str == ButtonSceneStart.b_Start)
                {
                    SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, clip_Select);
                    UIButton.instan.ChangSprite(obj, TypeButton.bg_Start, true);
                    StartCoroutine(LoadScenePlay());
                }
                else if (str == ButtonSceneStart.b_Sound)
                {
                    SoundController.instan.InvertVolumSound(TypeOnOffSound.AllSound);
                    Sprite spr = null;
                    // The icon toggles by comparing the current sprite with spr_SoundOn, so it
                    // only matches the volume state if both start out in agreement.
                    if (hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite == spr_SoundOn) spr = spr_SoundOff;
                    else spr = spr_SoundOn;
                    hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = spr;
                    UIButton.instan.ChangSprite(obj, TypeButton.sound, true);
                }
                else
                {

                    if (str == ButtonSceneStart.b_Shop)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, clip_Select);
                        obj_Shop.SetActive(true);
                        obj_Shop.GetComponent<DisplayMoneyShop>().DisplayTextMoney(false);
                    }
                    else if (str == ButtonSceneStart.b_Rank)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, clip_Select);
                        obj_Rank.SetActive(true);
                        obj_Rank.GetComponent<JsonRank>().StartRank();
                    }
                    else if (str == ButtonSceneStart.b_Gift)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, clip_Select);
                        obj_Gift.SetActive(true);
                    }
                    else if (str == ButtonSceneStart.b_Help)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, clip_Select);
                        obj_Help.SetActive(true);
                    }
                    // This is a separate if, not part of the chain above. The close name hides the
                    // rank, gift and help panels. Every other name reaching here, including shop,
                    // rank, gift, help or any unlisted collider, gets the feature button sprite.
                    if (str == ButtonSceneStart.b_OffPobup)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, clip_Select);
                        obj_Rank.SetActive(false);
                        obj_Gift.SetActive(false);
                        obj_Help.SetActive(false);
                    }
                    else
                    {
                        UIButton.instan.ChangSprite(obj, TypeButton.bg_FeatureStatGame, true);
                    }
                }
            }
        }
	}
    IEnumerator LoadScenePlay()
    {
        // The banner is hidden before the 0.3 second wait, so it is gone before PlayGame loads.
        AdController.instan.HidenBanner();
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
        Application.LoadLevel("PlayGame");
    }
}
