/*
 * Runs one play session. Start sets the time bar, loads item and background sprites for the saved
 * theme, sizes the grid from the screen aspect and builds the first map, then polls for the end of
 * time. The game ends once the bar's x scale reaches 1; combos and level-ups lower that scale,
 * which gives time back. Every map passes through CheckMapCurrent, which takes one of three paths.
 * It stores the pieces CheckMapCanPlay returns, reshuffles, or starts a wider next level when
 * CreatMap reports the board finished. Score, level and money live here and are mirrored to the
 * TextMesh fields and SaveGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned only by the first instance's Start; other classes read it as a global, so it is
    /// null before then.
    /// </summary>
    public static GameController instan;
    [SerializeField]
    private float timePlayGame;
    [SerializeField]
    private GameObject obj_TimePlay, obj_EndGame;
    [SerializeField]
    private TextMesh tex_ScoreEndGame, tex_MoneyEndGame, tex_Level, tex_Score, tex_Combo1, tex_NumberRefresh, tex_NumberFind, tex_Money, tex_MoneyIncrease;
    public TextMesh tex_Combo { get { return tex_Combo1; } }
    public int columMap { get { return columMap1; } }
    public int rowMap { get { return rowMap1; } }
    public int typeEnemyMax { get { return typeEnemyMax1; } }
    public int typePlay { get { return typePlay1; } }
    public bool isEndGame { get { return isEndGame1; } }
    [SerializeField]
    private Sprite bg1, bg2;
    private int typePlay1;
    /// <summary>
    /// Grid defaults are 7 rows by 7 columns. Columns grow by one per cleared level up to columMax,
    /// and SetMap may change rowMap1 or columMax from the aspect ratio.
    /// </summary>
    private int columMap1 = 7, rowMap1 = 7, columMax = 14;
    /// <summary>
    /// Replaced in LoadImage by the count of loaded item sprites before the first map is built.
    /// </summary>
    private int typeEnemyMax1 = 36;
    private bool isEndGame1;
    [HideInInspector]
    public GameObject parentPikachu,parentWay, parentPikachuOff;
    public List<SpritePikachu> lis_SpritePikachu = new List<SpritePikachu>();
    private List<GameObject> lis_ObjPiCanEat = new List<GameObject>();
    /// <summary>
    /// indexPos records which score thresholds (10, 100, 1000) have already nudged the combo text:
    /// 0, 1, 2, then 4.
    /// </summary>
    private int score, indexPos, level;
    [HideInInspector]
    public float timeDisplayWay = 0.1f;
    private void Start()
    {
        if (instan == null) instan = this;
        // The rate given to ScaleIncreaseX is inversely proportional to timePlayGame; doubling
        // timePlayGame halves it.
        UICommon.instan.ScaleIncreaseX(obj_TimePlay, SpecialParameters.speedDegreeTime / timePlayGame);
        SetSprite();
        DisplayText();
    }
    public void DisplayText()
    {
        tex_NumberFind.text = "" + SaveGame.GetNumberItemFind();
        tex_NumberRefresh.text = "" + SaveGame.GetNumberItemRefesh();
        tex_Money.text = "($): " + SaveGame.GetMoneyInGame();
    }
    private void SetSprite()
    {
        LoadImage();
    }
    #region Load From Resourse
    private void LoadImage()
    {
        // Any exception while reading the saved theme leaves theme 0.
        int themes = 0;
        try
        {
            themes = SaveGame.GetThemes();
        }
        catch
        {
        }
        List<Sprite> lis_Sprite = new List<Sprite>();
        // Themes 4 and up come from LoadSprites under names item_<theme+1>_<i>, stopping at the
        // first missing index or after 68. For theme 4 the names run item_5_0, item_5_1, and so
        // on. Lower themes load every sprite in the Themes<n>/Pikachu resource folder.
        if (themes >= 4)
        {
            for (int i = 0; i < 68; i++)
            {
                string id = LoadSprites.instan.PathForFile("item_" + (themes + 1) + "_" + i);
                Sprite spr = LoadSprites.instan.GetSprite(id);
                if (spr != null) lis_Sprite.Add(spr);
                else break;
            }
        }
        else
        {
            print("THemes Load: " + themes);
            string path = "Themes" + themes + "/Pikachu";
            Sprite[] lis_SpritePikachu = Resources.LoadAll<Sprite>(path);
            foreach (Sprite spr in lis_SpritePikachu)
            {
                lis_Sprite.Add(spr);
            }
        }


        List<Sprite> lis_SpriteBg = new List<Sprite>();
        try
        {
            ThemseItems themesItems = JsonThemesItem.instan.GetThemesItem();
            // LoadSprites backgrounds are used when bgitem_<theme+1>_0 exists and either no theme
            // list is returned or that theme's entry has Length of at least 10; index 1 is added
            // before index 0. Otherwise the Themes3/BG resources are used. Any exception, such as
            // a theme past the end of lis_LinkBGItem, falls back to bg1 and bg2.
            if ((themesItems == null || themesItems.lis_LinkBGItem[themes].Length >= 10) && LoadSprites.instan.GetSpriteByName("bgitem_" + (themes + 1) + "_0") != null)
            {
                lis_SpriteBg.Add(LoadSprites.instan.GetSpriteByName("bgitem_" + (themes + 1) + "_1"));
                lis_SpriteBg.Add(LoadSprites.instan.GetSpriteByName("bgitem_" + (themes + 1) + "_0"));
            }
            else
            {
                string path = "Themes3/BG";
                Sprite[] lis_SpriteBg1 = Resources.LoadAll<Sprite>(path);
                foreach (Sprite spr in lis_SpriteBg1)
                {
                    lis_SpriteBg.Add(spr);

                }
            }
        }
        catch
        {
            lis_SpriteBg.Add(bg1);
            lis_SpriteBg.Add(bg2);
        }

        UIGame.instan.SetSprite(lis_Sprite, lis_SpriteBg);
        UIButton.instan.SetBGPikachu(lis_SpriteBg);
        // Must be set before SetMap, which builds the first map with it.
        typeEnemyMax1 = lis_Sprite.Count;
        SetMap();

    }
    #endregion
    private void SetMap()
    {
        // Aspect is width over height, matched within epsilon. 4:3 gives 9 rows and 3:2 gives 8
        // rows; 16:9 keeps 7 rows but raises columMax to 16. Example: 1920x1080 gives 1.7778, so
        // columMax becomes 16. Any other ratio keeps the defaults.
        float widthCamera = (float)Screen.width / Screen.height;
        if (Mathf.Abs(widthCamera - 1.3333334f) < SpecialParameters.epsilon)
        {
            rowMap1 = 9;
        }
        else if (Mathf.Abs(widthCamera - 1.5f) < SpecialParameters.epsilon)
        {
            rowMap1 = 8;
        }
        else if (Mathf.Abs(widthCamera - 1.7777778f) < SpecialParameters.epsilon)
        {
            columMax = 16;
        }
        print("rowMap1 " + rowMap1);
        CreatNewMap(rowMap1, columMap1, typeEnemyMax1);
        // Polling starts 2 s after the first map is requested and repeats every 0.5 s until
        // CheckEndGame cancels itself.
        InvokeRepeating("CheckEndGame", 2f, 0.5f);
    }
    private void CheckEndGame()
    {
        // The bar counts as full within epsilon/10 of 1. The reward is score/3 with integer
        // division, so a score of 250 earns 83.
        if (obj_TimePlay.transform.localScale.x >= 1 - SpecialParameters.epsilon / 10)
        {
            print("End Game");
            SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Finish);
            isEndGame1 = true;
            tex_ScoreEndGame.text = "" + score;
            int moneyBonus = score/3;
            tex_MoneyEndGame.text = "( +" + moneyBonus + "$ )";
            SaveGame.AddMoneyInGame(moneyBonus);
            obj_EndGame.SetActive(true);
            CancelInvoke("CheckEndGame");
            // Any exception from the interstitial is discarded; the end-game state above is
            // already set by then.
            try
            {
              AdController.instan.ShowIntertitial();
            }
            catch
            {
                
            }
        }
    }
    public float getWidthMap()
    {
        return UIGame.instan.width + SpecialParameters.epsilon;
    }
    public float getHeighMap()
    {
        return UIGame.instan.height + SpecialParameters.epsilon;
    }
    #region Method for CreatMa
    public void CreatNewMap(int rowMap, int columMap, int typeEnemyMax, float timeDelay =0f)
    {
        // LevelIncrease runs at once, before the delayed build, so the level, bonus and texts
        // update even while the delay is pending.
        LevelIncrease();
        StartCoroutine(CreatNewMapWithTimeDelay(rowMap, columMap, typeEnemyMax, timeDelay));
    }

    public void ChangPositionMap(GameObject obj_ParentPikachu)
    {
        print("ChangPosMap");
        SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Random);
        // After the reshuffle, the old hint pieces get the default background before
        // CheckMapCurrent searches again.
        CreatMap.instan.ChangePositionMap(obj_ParentPikachu);
        //---set lai background
        UIButton.instan.ChangSprite(lis_ObjPiCanEat, TypeButton.bg_Pikachu);
        //------End
        CheckMapCurrent(parentPikachu);
        StartCoroutine(WaitPikachuAppear());
    }
    private IEnumerator WaitPikachuAppear()
    {
        // Game time is frozen and ButtonGame clicks are blocked while pieces appear. A scaled wait
        // would not advance at timeScale 0, so this relies on CoroutineUtil's real-seconds wait to
        // end and restore timeScale 1.
        Time.timeScale = 0;
        ButtonGame.isClickButton = false;
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(SpecialParameters.timeWaitPikachuAppear));
        ButtonGame.isClickButton = true;
        Time.timeScale = 1;
    }
    /// <summary>
    /// A non-null list from CheckMapCanPlay becomes the hint list. A null list on an unfinished
    /// board triggers a reshuffle, which calls back here. A finished board destroys the way and
    /// removed-piece parents, widens the grid, picks typePlay 0 to 8 and builds the next map.
    /// </summary>
    public void CheckMapCurrent(GameObject obj_ParentPikachu, bool isCreatNewMap = false)
    {
        //setLai sprite mac dinh
        if (lis_ObjPiCanEat.Count >= 2) UIButton.instan.ChangSprite(lis_ObjPiCanEat, TypeButton.bg_Pikachu);
        // The previous highlight is reset only when at least two pieces were hinted, and the list
        // is emptied before the new search.
        lis_ObjPiCanEat.Clear();
        List<GameObject> lis = CreatMap.instan.CheckMapCanPlay(obj_ParentPikachu, isCreatNewMap);
        if (lis != null)
        {
            lis_ObjPiCanEat = lis;
            
        }
        else if (!CreatMap.instan.CheckEndGame(obj_ParentPikachu))
        {
          ChangPositionMap(obj_ParentPikachu);
        }
        else
        {
            Destroy(parentPikachuOff);
            Destroy(parentWay);
            // Example: from 7 columns with columMax 14, successive levels use 8, 9 and so on up to
            // 14, then stay at 14.
            if (columMap1 < columMax) columMap1 ++;
            SoundController.instan.PlaySound(TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_LevelClear);
            typePlay1 = Random.Range(0, 9);
            // The rowMap and columMap properties read the updated fields, so the new map is one
            // column wider.
            CreatNewMap(rowMap, columMap, typeEnemyMax);
            StartCoroutine(WaitPikachuAppear());
        }
    }
   
    #endregion
    //--------------------XU LY LOGIC ---------------------
    public bool CheckLisPosMove(List<Vector3> lis_Point)
    {
        //checkConner bat dau o diem 1 do diem 0 khong chua gi ca
        for (int i = 1; i < lis_Point.Count - 1; i++)
        {
            // The loop also stops before the last point, so only intermediate points are tested; a
            // piece found on any of them rejects the path.
            GameObject obj = CreatMap.instan.FindObjByPos(instan.parentPikachu, lis_Point[i]);
            if (obj != null)
            {
                print("ObjPikachuOn: " + obj);
                return false;
            }
        }
        return true;
    }
    #region Function increate of Scrore
    /// <summary>
    /// Adds to the score and shifts the combo text right by 0.25 as the score passes 10, 100 and
    /// 1000. Any amount above scoreIncrease is shown and turned into time, and the saved high score
    /// is raised when beaten.
    /// </summary>
    public void AddScore(int score1)
    {
        score += score1;
        tex_Score.text = "Score: " + score;
        Vector3 v3_poscombo = tex_Combo1.gameObject.transform.position;
        float xThaydoi = 0.25f;
        // The checks run from the highest threshold down, but each one needs the previous
        // indexPos, so one call moves the text at most one step. A jump from 5 to 150 moves it
        // once now and once on the next call.
        if (score >= 1000 && indexPos == 2)
        {
            tex_Combo1.gameObject.transform.position = new Vector3(v3_poscombo.x + xThaydoi, v3_poscombo.y, v3_poscombo.z);
            indexPos = 4;
        }
        else if (score >= 100 && indexPos == 1)
        {
            tex_Combo1.gameObject.transform.position = new Vector3(v3_poscombo.x + xThaydoi, v3_poscombo.y, v3_poscombo.z);
            indexPos = 2;
        }
        else if (score >= 10 && indexPos == 0)
        {
            tex_Combo1.gameObject.transform.position = new Vector3(v3_poscombo.x + xThaydoi, v3_poscombo.y, v3_poscombo.z);
            indexPos = 1;
        }
        //--------hien thi combo
        int combo = score1 - SpecialParameters.scoreIncrease;
        if (combo > 0)
        {
            tex_Combo1.text = "+" + combo;
            IncresaeTime(combo / 248f);
            UICommon.instan.ScaleObjAuto(tex_Combo1.gameObject, UIGame.instan.speedScale + 0.1f, new Vector2(2, 2), new Vector2(1, 1));
        }
        if (score > SaveGame.GetHighScore())
        {
            SaveGame.SetHighScore(score);
        }
    }

    public int GetScoreCurrent()
    {
        return score;
    }

    #endregion
    /// <summary>
    /// Animates each hint piece with a scale pulse and ChangSprite variant 1, skipping pieces
    /// already destroyed.
    /// </summary>
    public void FindCanEat()
    {
        if (lis_ObjPiCanEat.Count >0)
        {
            foreach(GameObject obj in lis_ObjPiCanEat)
            {
                if (obj != null)
                {
                    UICommon.instan.ScaleObjAuto(obj, UIGame.instan.speedScale, UIGame.instan.v2_ScaleMaxPikachu, UIGame.instan.v2_ScaleObjPikachu);
                    UIButton.instan.ChangSprite(obj, TypeButton.bg_Pikachu, false, 1);
                }
            }
        }
    }
    /// <summary>
    /// Tints each remaining hint piece with col_While.
    /// </summary>
    public void PateColorWhileObjSuggest()
    {
        if (lis_ObjPiCanEat.Count > 0)
        {
            foreach (GameObject obj in lis_ObjPiCanEat)
            {
                if (obj != null)
                {
                   UIGame.instan.ChangColor(obj, SpecialParameters.col_While);
                }
            }
        }
    }
    /// <summary>
    /// Matched pieces are shrunk, and their collider and renderer are disabled so rays and the eye
    /// no longer find them. In play type 0 they are also detached from their parent.
    /// </summary>
    public void OffObjChosed(List<GameObject> lis_Obj)
    {
        foreach(GameObject obj in lis_Obj)
        {
            UICommon.instan.ScaleDegree(obj, SpecialParameters.speedOffPikachu, new Vector2(0, 0), UIGame.instan.v2_ScaleObjPikachu);
            obj.GetComponent<BoxCollider>().enabled = false;
            obj.GetComponent<SpriteRenderer>().enabled = false;
            if (typePlay == 0)
            {
                obj.transform.SetParent(null);
            }
        }
    }
    /// <summary>
    /// Waits timeDelay in scaled seconds, builds the map, then takes new parentWay and
    /// parentPikachuOff references from UIGame, since CheckMapCurrent destroys the old ones on
    /// level clear.
    /// </summary>
    private IEnumerator CreatNewMapWithTimeDelay(int rowMap, int columMap, int typeEnemyMax, float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        parentPikachu = CreatMap.instan.CreatNewMap1(rowMap, columMap, typeEnemyMax);
        parentWay = UIGame.instan.obj_ParentWay;
        parentPikachuOff = UIGame.instan.obj_ParentPikachuOff;
        CheckMapCurrent(parentPikachu, true);
    }
    private void LevelIncrease()
    {
        level++;
        Vector3 v3_ScalePlay = obj_TimePlay.transform.localScale;
        // The level-up bonus lowers the bar by timePlayIncreastEndGame. Any part the bar cannot
        // absorb becomes score.
        float x1 = (v3_ScalePlay.x - SpecialParameters.timePlayIncreastEndGame);
        //Update Level2, khi hoan thah qua man bat cua thanh diem
        if (x1 < 0)
        {
            // Example: a bar at 0.25 with a 0.5 bonus gives x1 = -0.25, so 25 points are added and
            // the bar resets to 0.
            AddScore((int)(-x1 * 100));
            obj_TimePlay.transform.localScale = new Vector3(0, v3_ScalePlay.y, v3_ScalePlay.z);
        }
        else
        {
            obj_TimePlay.transform.localScale = new Vector3(x1, v3_ScalePlay.y, v3_ScalePlay.z);
        }
        // The first map is level 1, so it earns no money.
        if (level >= 2)
        {
            // Money is (level/3)*50 + 50 with integer division, plus the leftover x1 times 100.
            // Example: level 7 with x1 = -0.25 gives 2*50 + 50 + 25 = 175.
            int moneyCurent = (int)((level / 3) * 50 + 50 - (x1 < 0 ? x1 : 0) * 100);
            SaveGame.AddMoneyInGame(moneyCurent);
            tex_MoneyIncrease.text = "+" + moneyCurent;
            UICommon.instan.ScaleObjAuto(tex_MoneyIncrease.gameObject, UIGame.instan.speedScale / 4, new Vector2(1.68f, 1.68f), new Vector2(0, 0));
        }
        tex_Level.text = "Level: " + level;
        DisplayText();
    }
    /// <summary>
    /// Unlike LevelIncrease, time beyond an empty bar is clamped at 0 and lost rather than turned
    /// into score.
    /// </summary>
    public void IncresaeTime(float timeIncrease)
    {
        Vector3 v3_ScalePlay = obj_TimePlay.transform.localScale;
        float x1 = (v3_ScalePlay.x - timeIncrease);
        if (x1 >= 0)
        {
            obj_TimePlay.transform.localScale = new Vector3(x1, v3_ScalePlay.y, v3_ScalePlay.z);
        }
        else
        {
            obj_TimePlay.transform.localScale = new Vector3(0, v3_ScalePlay.y, v3_ScalePlay.z);
        }
        print("ScaleThis timePlay: " + obj_TimePlay.transform.localScale.x + " -> tang len: " + timeIncrease);
    }
}
