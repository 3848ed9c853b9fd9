/*
 * Handles left clicks in the play scene. It casts a ray from each camera and acts on the hit
 * object's name: scene buttons, pause or shop toggles, item buttons, or numbered tiles. Two
 * selected tiles are checked with CreatMap.CheckCanEat and GameController.CheckLisPosMove; a valid
 * pair has its path drawn, is removed, and scores with a combo bonus. Time.timeScale is the shared
 * pause flag: at 0, only scene, share and pause/shop-close buttons respond. The selection list is
 * emptied after a pause toggle, item use, a finished pair, or a click that hits nothing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ButtonGame : MonoBehaviour
{
    #region Variable

    /// <summary>
    /// Shop panel, shown by the ShopItem button and hidden whenever pause or shop-close is handled.
    /// </summary>
    [SerializeField] GameObject shopItem;
    [SerializeField] TextMeshPro tex_ItemResetInShop, tex_ItemSharchInShop;
    [SerializeField] GameObject obj_PauseGame;
    /// <summary>
    /// Holds zero to two selected tiles. Every removal goes through ClearLisObj, so deselected
    /// tiles get their sprite reset.
    /// </summary>
    List<GameObject> lis_ObjClick = new List<GameObject>();                             // lis_ obj pikachu click
    public static bool isClickButton = true;                                            // dieu khien cap phep click button sau khi show qc tiep theo

    /// <summary>
    /// Written by the raycast in Update and read later by ChosePikachu, so it must hold the current
    /// click's hit when ChosePikachu runs.
    /// </summary>
    RaycastHit hit;
    /// <summary>
    /// Real-time deadline before which pause and shop-close clicks are ignored.
    /// </summary>
    float timeClickPause;

    float timeEatOld;                   // thời gian lần ăn trước nếu ăn continue gan thi thời gian này sẽ tăng
    /// <summary>
    /// Count of consecutive quick eats, added on top of the base score in TimeEatContinue.
    /// </summary>
    int commbo;

    #endregion

    // Update is called once per frame
    void Update()
    {
        // Left button only, and only on the frame it goes down.
        if (Input.GetMouseButtonDown(0))
        {
            if (!isClickButton)
                return;
            // The loop does not break on a hit, so each camera whose ray hits handles the click.
            Camera[] cameras = Camera.allCameras;
            bool isHit = false;
            foreach (var camera in cameras)
            {
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    isHit = true;
                    string nameObjClick = hit.collider.gameObject.name;
                    GameObject objClick = hit.collider.gameObject;
                    GameController.instan.PateColorWhileObjSuggest();              // khi click vao bat ki dau -> set trang thai pikachu goi y ve ban dau

                    #region Handle Button

                    if (nameObjClick == NameButtonInGame.Replay)
                    {
                        // choi lai game
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                        // Replay can be pressed while paused, so time is restored first. The
                        // return stops other cameras from handling the same click.
                        Time.timeScale = 1;
                        print("Choi lai");
                        Application.LoadLevel("PlayGame");
                        return;
                    }
                    else if (nameObjClick == NameButtonInGame.BackHome)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                        // Home can come from the pause screen too; the start scene must not start frozen.
                        Time.timeScale = 1;
                        Application.LoadLevel("StartGame");
                    }
                    else if (nameObjClick == NameButtonInGame.B_Share)
                    {
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                        AdController.instan.Share();
                    }
                    else if (Time.realtimeSinceStartup > timeClickPause && (nameObjClick == NameButtonInGame.PauseGame || nameObjClick == NameButtonInGame.OffShopItem))
                    {
                        GameController.instan.DisplayText();
                        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                        shopItem.SetActive(false);
                        // ChosePauseGame flips timeScale, so the overlay is chosen from the new
                        // value. Opening the shop pauses the game; its close button comes through
                        // here and resumes it.
                        ChosePauseGame(objClick);
                        if (Time.timeScale == 0)
                            obj_PauseGame.SetActive(true);
                        else
                            obj_PauseGame.SetActive(false);
                        timeClickPause = Time.realtimeSinceStartup + 0.2f;
                    }
                    else if (Time.timeScale != 0)
                    {
                        if (nameObjClick == NameButtonInGame.ChangePositionMap)
                        {
                            // Change position of map
                            SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                            ChoseButtonRefresh(objClick);
                        }
                        else if (nameObjClick == NameButtonInGame.FindPikachuCanEat)
                        {
                            // Find pikachu can eat current
                            SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                            ChoseButtonFind(objClick);
                        }
                        else if (nameObjClick == NameButtonInGame.ShopItem)
                        {
                            // open Shop
                            SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                            // Concatenating with string.Empty turns the saved item counts into
                            // label text.
                            tex_ItemResetInShop.text = string.Empty + SaveGame.GetNumberItemRefesh();
                            tex_ItemSharchInShop.text = string.Empty + SaveGame.GetNumberItemFind();
                            shopItem.SetActive(true);
                            ChosePauseGame(objClick);
                        }
                        else
                        {
                            // Chose pikachu
                            try
                            {
                                // Tiles are named by their type number. For example, a tile named
                                // "3" with typeEnemyMax 10 is selected. A non-numeric name makes
                                // int.Parse throw, which the catch below absorbs.
                                if (int.Parse(nameObjClick) >= 1 && int.Parse(nameObjClick) <= GameController.instan.typeEnemyMax)
                                {
                                    SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
                                    ChosePikachu(objClick);
                                }
                            }
                            catch
                            {
                                print("dang ko o che do choi game -> ko duoc click linh tinh");
                            }
                        }
                    }
                    #endregion
                }
                else if (!isHit && camera == cameras[cameras.Length - 1])
                {
                    // Only a click that no camera's ray hits drops the selection.
                    ClearLisObj(lis_ObjClick);
                }
            }
        }
    }

    /// <summary>
    /// Toggles pause. Before freezing, each tile gets ScaleDegree toward a zero vector. On resume,
    /// each tile gets ScaleObjAuto before timeScale returns to 1. The selection is dropped either
    /// way.
    /// </summary>
    void ChosePauseGame(GameObject objClick)
    {
        // stop game
        GameObject parentPikachu = GameController.instan.parentPikachu;
        if (Time.timeScale != 0)
        {
            for (int i = 0; i < parentPikachu.transform.childCount; i++)
            {
                UICommon.instan.ScaleDegree(parentPikachu.transform.GetChild(i).gameObject, UIGame.instan.speedScale, new Vector2(0, 0), UIGame.instan.v2_ScaleObjPikachu);
            }
            Time.timeScale = 0;
        }
        else
        {
            for (int i = 0; i < parentPikachu.transform.childCount; i++)
            {
                UICommon.instan.ScaleObjAuto(parentPikachu.transform.GetChild(i).gameObject, UIGame.instan.speedScale, UIGame.instan.v2_ScaleMaxPikachu, UIGame.instan.v2_ScaleObjPikachu, 1000);
            }
            // play game
            Time.timeScale = 1;
        }
        ClearLisObj(lis_ObjClick);
    }

    /// <summary>
    /// One find item is spent only when the saved count is positive. It is decremented before
    /// DisplayText so the label shows the new count. With none left, a popup is shown instead.
    /// </summary>
    void ChoseButtonFind(GameObject objClick)
    {
        // sharch
        if (SaveGame.GetNumberItemFind() > 0)
        {
            SaveGame.AddNumberItemFind(-1);
            GameController.instan.DisplayText();
            UIButton.instan.ChangSprite(objClick, TypeButton.bg_FeatureGamePlay, true, 0); // set anh disable cho btn shart va refresh
            GameController.instan.FindCanEat();
            ClearLisObj(lis_ObjClick);
        }
        else
        {
            PopupController.instan.DisplayPobup(TypeText.str_EndItem); // he thông báo
        }
    }

    /// <summary>
    /// Same pattern as ChoseButtonFind, but it spends a refresh item and has GameController
    /// reposition the board.
    /// </summary>
    void ChoseButtonRefresh(GameObject objClick)
    {
        // Change position
        if (SaveGame.GetNumberItemRefesh() > 0)
        {
            SaveGame.AddNumberItemRefresh(-1);
            GameController.instan.DisplayText();
            UIButton.instan.ChangSprite(objClick, TypeButton.bg_FeatureGamePlay, true, 0);   // set anh disable cho btn shart va refresh
            GameController.instan.ChangPositionMap(GameController.instan.parentPikachu);
            ClearLisObj(lis_ObjClick);
        }
        else
        {
            PopupController.instan.DisplayPobup(TypeText.str_EndItem); // he thông báo
        }
    }

    /// <summary>
    /// Marks the tile as selected with sprite mode 1. A tile already in the list is not added
    /// twice, so clicking it again leaves the count unchanged.
    /// </summary>
    void ChosePikachu(GameObject objClick)
    {
        UIButton.instan.ChangSprite(objClick, TypeButton.bg_Pikachu, false, 1);    // set disable click
        if (lis_ObjClick != null)
        {
            if (!lis_ObjClick.Contains(objClick))
                lis_ObjClick.Add(hit.collider.gameObject);
        }
        else
        {
            lis_ObjClick.Add(hit.collider.gameObject);
        }

        // A check runs only once two different tiles are held.
        if (lis_ObjClick.Count == 2)
        {
            // Check can eat
            List<Vector3> lis_PosCanMove = CreatMap.instan.CheckCanEat(lis_ObjClick[0], lis_ObjClick[1], GameController.instan.parentPikachu);
            if (lis_PosCanMove != null)
            {
                SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_ChoseRightPikachu);
                // The path starts at the first tile, and the second tile's position is appended,
                // so the drawn way spans both endpoints.
                lis_PosCanMove[0] = lis_ObjClick[0].transform.localPosition;
                lis_PosCanMove.Add(lis_ObjClick[1].transform.localPosition);
                // Even with a path, the pair is rejected if GameController finds the path blocked.
                if (GameController.instan.CheckLisPosMove(lis_PosCanMove))
                {
                    UIGame.instan.DisPlayWay(lis_PosCanMove, GameController.instan.parentWay, GameController.instan.timeDisplayWay);
                    GameController.instan.OffObjChosed(lis_ObjClick);
                    TimeEatContinue();
                    UIGame.instan.TypePlay(lis_ObjClick, GameController.instan.typePlay);
                    // The pair was handled by OffObjChosed and TypePlay before this, so the list
                    // is cleared only afterwards.
                    ClearLisObj(lis_ObjClick);
                }
                else
                {
                    // On a rejected pair, the selection is reset and the second click becomes the
                    // new first selection. For example, picking a type-3 tile and then a type-5
                    // tile leaves only the type-5 one selected.
                    SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_WrongPikachu);
                    ClearLisObj(lis_ObjClick);
                    lis_ObjClick.Add(objClick);
                    UIButton.instan.ChangSprite(objClick, TypeButton.bg_Pikachu, false, 1); // set not click
                }
            }
            else
            {
                SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_WrongPikachu);
                ClearLisObj(lis_ObjClick);
                lis_ObjClick.Add(objClick);
                UIButton.instan.ChangSprite(objClick, TypeButton.bg_Pikachu, false, 1);  // set not click
            }
        }
    }

    /// <summary>
    /// Checks only the interior points of a path, skipping the first and last entries that are the
    /// tiles themselves. It returns false at the first point occupied by a tile under
    /// parentPikachu.
    /// </summary>
    bool CheckLisPosMove(List<Vector3> lis_Point)
    {
        bool isObjPikachu = false;
        for (int i = 1; i < lis_Point.Count - 1; i++)
        {
            GameObject objPikachu = CreatMap.instan.FindObjByPos(GameController.instan.parentPikachu, lis_Point[i]);
            if (objPikachu != null)
            {
                isObjPikachu = true;
                print("ObjPikachuOn: " + objPikachu);
                return false;
            }
        }
        print("Bug " + isObjPikachu);
        return true;
    }

    #region Grant Score


    /// <summary>
    /// An eat within timeEatCombo seconds of the previous one raises the combo; otherwise the combo
    /// resets to 0. For example, with a window of 2 and eats at t = 5, 6 and 7, combos run 0, 1, 2
    /// and the scores are base, base + 1, base + 2. Time.time is scaled, so paused time does not
    /// count.
    /// </summary>
    void TimeEatContinue()
    {
        if (Time.time - timeEatOld < SpecialParameters.timeEatCombo)
        {
            commbo++;
            // Restarting the Invoke keeps the combo text up for a full window after each chained
            // eat.
            CancelInvoke("OffTextCombo");
            Invoke("OffTextCombo", SpecialParameters.timeEatCombo);
        }
        else
        {
            commbo = 0;
        }
        GameController.instan.AddScore(SpecialParameters.scoreIncrease + commbo);
        timeEatOld = Time.time;
    }

    /// <summary>
    /// Called by Invoke once a combo window passes with no further chained eat.
    /// </summary>
    void OffTextCombo()
    {
        UICommon.instan.ScaleDegree(GameController.instan.tex_Combo.gameObject, UIGame.instan.speedScale, new Vector2(0, 0), new Vector2(1, 1));
    }
    #endregion

    /// <summary>
    /// Resets the sprites of all listed tiles with mode 0 before emptying the list. An empty list
    /// is just cleared.
    /// </summary>
    void ClearLisObj(List<GameObject> lis_obj)
    {
        if (lis_obj.Count > 0)
        {
            UIButton.instan.ChangSprite(lis_obj, TypeButton.bg_Pikachu, false, 0);
        }
        lis_obj.Clear();
    }
}
