using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the random board and finds paths with at most two turns between two tiles, using
/// positions of child transforms compared within SpecialParameters.epsilon.
/// </summary>
public class CreatMap : MonoBehaviour {
    #region VARIABLE

    public static CreatMap instan;

    int countCheckMap;                                  // số lần check map
    int changePosIndex;

    #endregion

    /// <summary>
    /// AWAKE
    /// </summary>
    private void Awake()
    {
        // The first instance wins; a second CreatMap does not replace it.
        if (instan == null)
            instan = this;
    }

    /// <summary>
    /// CREAT NEW MAP
    /// -2 : Vì có dòng và cột dư -2 ô
    /// Nếu mà -2 ra số lẽ thì phải set cho columMap++ 
    /// </summary>
    /// <param name="rowMap"></param>
    /// <param name="columMap"></param>
    /// <param name="typeEnemyMax"></param>
    /// <returns></returns>
    public GameObject CreatNewMap1(int rowMap, int columMap, int typeEnemyMax)
    {
        // Rows and columns include a one-cell empty ring on each side, hence -2; e.g. 9x8 gives
        // 7x6 = 42 tiles. An odd count such as 7x7 = 49 adds a column so the tiles pair up.
        int numObj = (rowMap - 2) * (columMap - 2);
        if (numObj % 2 != 0)
        {
            columMap++;
        }
        UIGame.instan.DisplayMapPikachu(CreatNewMap(rowMap, columMap, typeEnemyMax), rowMap, columMap);
        return UIGame.instan.obj_ParentPikachu;
    }

    /// <summary>
    /// //Hàm này nhận giá trị vào hình dạng vị trí khi destroy và reset lại map (ĐỔI VỊ TRÍ CHO PIKACHU)
    /// Khi đổi vị trí 
    /// </summary>
    /// <param name="mat"></param>
    public void ChangePositionMap(GameObject obj_ParentPikachu)
    {
        ChangePosMap(obj_ParentPikachu);
    }

    /// <summary>
    /// Check can eat obj
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    public List<Vector3> CheckCanEat(GameObject obj1, GameObject obj2, GameObject obj_ParentPikachu)
    {
        // Tiles are named by type number, so a match requires equal names.
        if (obj1.name != obj2.name)
        {
            // null ổi
            return null;
        }

        List<Vector3> lis_PosCanMove;

        Vector3 pos1 = obj1.transform.localPosition;
        Vector3 pos2 = obj2.transform.localPosition;

        // If the tiles share a row or column, a straight path is tried first; if it fails, the
        // three-segment search below runs anyway.
        if (Mathf.Abs(pos1.x - pos2.x) < SpecialParameters.epsilon || Mathf.Abs(pos1.y - pos2.y) < SpecialParameters.epsilon)
        {
            lis_PosCanMove = CanEatCase1(obj1, obj2, obj_ParentPikachu);
            if (lis_PosCanMove != null)
            {
                return lis_PosCanMove;
            }
        }
        else
        {
            lis_PosCanMove = CanEatCase2(obj1.transform.localPosition, obj2.transform.localPosition, obj_ParentPikachu);
            if (lis_PosCanMove != null)
            {
                return lis_PosCanMove;
            }
        }
        // Last resort: from pos1 to a cleared cell, then one or two turns on to pos2.
        lis_PosCanMove = CanEatCase3(obj1.transform.localPosition, obj2.transform.localPosition, obj_ParentPikachu);

        return lis_PosCanMove;
    }

    /// <summary>
    /// Find obj bằng position
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public GameObject FindObjByPos(GameObject obj_ParentPikachu, Vector3 pos)
    {
        for (int i = 0; i < obj_ParentPikachu.transform.childCount; i++)
        {
            Vector3 posA = obj_ParentPikachu.transform.GetChild(i).transform.localPosition;
            if (Mathf.Abs(posA.x - pos.x) < SpecialParameters.epsilon && Mathf.Abs(posA.y - pos.y) < SpecialParameters.epsilon)
            {
                return obj_ParentPikachu.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// CHECK MAP CAN PLAY
    /// Nếu return lis_PikachuChosed[0] = obj_Pai : thì tim được pikachu ăn được trong map cùng bản
    /// Vì trùng tên object
    /// </summary>
    /// <param name="obj_Pai"></param>
    /// <returns></returns>
    public List<GameObject> CheckMapCanPlay(GameObject obj_ParentPikachu, bool isCreatNewMap = false)
    {
        // From the second call on, tile positions are snapped back to the layout; the first call,
        // right after creation, is skipped.
        if (countCheckMap > 0)
        {
            // Luôn luôn giữ vị trí pikachu nằm đúng như mảng mẫu
            // fix lại khi pikachu bị lệch vị trí
            FixPosPikachu(obj_ParentPikachu, UIGame.instan.lis_PosPikachu, isCreatNewMap);
        }
        countCheckMap++; // số lần check map

        List<GameObject> lis_PikachuChosed = new List<GameObject>();
        // Checks pairs (i, k) with k > i and stops at the first one with a clear path, so a hint
        // always shows the same pair for an unchanged board. Returns null when no move is left.
        for (int i = 0; i < obj_ParentPikachu.transform.childCount - 1; i++)
        {
            GameObject objA = obj_ParentPikachu.transform.GetChild(i).gameObject;
            for (int k = i + 1; k < obj_ParentPikachu.transform.childCount; k++)
            {
                GameObject objB = obj_ParentPikachu.transform.GetChild(k).gameObject;
                List<Vector3> lis_PosCanMove = CheckCanEat(objA, objB, obj_ParentPikachu);
                if (lis_PosCanMove != null && GameController.instan.CheckLisPosMove(lis_PosCanMove))
                {
                    lis_PikachuChosed.Add(objA);
                    lis_PikachuChosed.Add(objB);
                    return lis_PikachuChosed;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// CHECK END GAME
    /// Nếu obj_Pai != null => thì còn nhiều hơn 1 obj clone -> ko phải obj cuối cùng  
    /// </summary>
    /// <param name="obj_Pai"></param>
    /// <returns></returns>
    public bool CheckEndGame(GameObject obj_ParentPikachu)
    {
        if (obj_ParentPikachu.transform.childCount != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ĐỊNH VỊ LẠI VỊ TRÍ CHO PIKACHU LÀ CỐ ĐỊNH 
    /// UPDATE KO CẦN CLONE LẠI KIỂU MẪU PIKACHU
    /// </summary>
    /// <param name="obj_ParentPikachu"></param>
    /// <param name="lis_PosPika"></param>
    void FixPosPikachu(GameObject obj_ParentPikachu, List<Vector3> lis_PosPika, bool isCreatNewMap)
    {
        for (int i = 0; i < obj_ParentPikachu.transform.childCount; i++)
        {
            Transform tranLocal = obj_ParentPikachu.transform.GetChild(i);
            if (!isCreatNewMap)
            {
                tranLocal.localScale = UIGame.instan.v2_ScaleObjPikachu;
            }

            /// 1. Tìm vị trí giống nhau tương ngs với lis_PosClone, cập nhật lại nếu sai
            /// 2. Nếu vị trí đó do người dùng tac điạng thì gây ra lỗi -> kiểm tra vị trí nào có thể đùng đc thay thế vào (lấy vị trí )
            // IndexOf needs an exact Vector3 match; if it fails, a search within epsilon below
            // snaps the tile back to the layout.
            int isFindPosTrueSwap = lis_PosPika.IndexOf(tranLocal.localPosition);
            if (isFindPosTrueSwap < 0)
            {
                print("Vi tri lech: " + tranLocal.localPosition);
                // Vị trí bị hoán đổi -> dịch chuyển đúng
                int j = 0;
                for (; j < lis_PosPika.Count; j++)
                {
                    if (Mathf.Abs(tranLocal.localPosition.x - lis_PosPika[j].x) <= SpecialParameters.epsilon && Mathf.Abs(tranLocal.localPosition.y - lis_PosPika[j].y) <= SpecialParameters.epsilon)
                    {
                        break;
                    }
                }
                if (j < lis_PosPika.Count)
                {
                    tranLocal.localPosition = new Vector3(lis_PosPika[j].x, lis_PosPika[j].y, tranLocal.localPosition.z);
                    print("Vi tri lech duoc fix lai thanh: " + tranLocal.localPosition + " lisPo: " + lis_PosPika[j] + " j = " + j);
                    // loi bị lệch lay og
                    tranLocal.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = UIGame.instan.lis_OrderLay[j];
                }
            }
            else
            {
                tranLocal.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = UIGame.instan.lis_OrderLay[isFindPosTrueSwap];
            }
        }
    }
    /// <summary>
    /// list Objpikachu Clone current
    /// </summary>
    /// <param name="obj_ParentPikachu"></param>
    /// <returns></returns>
    List<GameObject> lis_ObjPikachuCurrent(GameObject obj_ParentPikachu)
    {
        List<GameObject> lis_ObjPikachuCurrent = new List<GameObject>();
        for (int i = 0; i < obj_ParentPikachu.transform.childCount; i++)
        {
            lis_ObjPikachuCurrent.Add(obj_ParentPikachu.transform.GetChild(i).gameObject);
        }
        return lis_ObjPikachuCurrent;
    }

    /// <summary>
    /// //Hàm này nhận giá trị vào hình dạng vị trí khi destroy và reset lại map (ĐỔI VỊ TRÍ CHO PIKACHU)
    /// Khi đổi vị trí 
    /// </summary>
    /// <param name="mat"></param>
    void ChangePosMap(GameObject obj_ParentPikachu)
    {
        List<GameObject> lis_ObjPikachaCurrent = lis_ObjPikachuCurrent(obj_ParentPikachu); // lis chua tat cac name obj pikachache 

        List<string> lis_NameObjSelected = new List<string>();
        List<Sprite> lis_SprePikachuSelect = new List<Sprite>();
        // Draws names and sprites in random order without replacement, so the shuffle keeps the
        // same set of types and positions and only reassigns which tile is where.
        while (lis_ObjPikachaCurrent.Count > 0)
        {
            int objPikachuSelect = Random.Range(0, lis_ObjPikachaCurrent.Count);

            lis_NameObjSelected.Add(lis_ObjPikachaCurrent[objPikachuSelect].name);
            lis_SprePikachuSelect.Add(lis_ObjPikachaCurrent[objPikachuSelect].GetComponent<SpriteRenderer>().sprite);

            lis_ObjPikachaCurrent.RemoveAt(objPikachuSelect);

        }

        for (int i = 0; i < obj_ParentPikachu.transform.childCount; i++)
        {
            GameObject objPiaka = obj_ParentPikachu.transform.GetChild(i).gameObject;
            UICommon.instan.ScaleDegree(objPiaka, UIGame.instan.speedScale, new Vector2(0, 0), UIGame.instan.v2_ScaleObjPikachu);
            // Name and sprite are set together so the tile's type and its image stay in step.
            objPiaka.name = lis_NameObjSelected[i];
            objPiaka.GetComponent<SpriteRenderer>().sprite = lis_SprePikachuSelect[i];

            UICommon.instan.ScaleObjAuto(objPiaka, UIGame.instan.speedScale, UIGame.instan.v2_ScaleMaxPikachu, UIGame.instan.v2_ScaleObjPikachu, Random.Range(0.268f, 0.68f));
        }
    }

    /// <summary>
    /// True if obj1 can eat obj2 when both same line
    /// or obj1 && obj2 neighbor
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    /// <returns></returns>
    List<Vector3> CanEatCase1(GameObject obj1, GameObject obj2, GameObject obj_Parent)
    {
        Vector3 pos1 = obj1.transform.localPosition;
        Vector3 pos2 = obj2.transform.localPosition;

        return CanEatByPos(pos1, pos2, obj_Parent);
    }


    /// <summary>
    /// tim duong thang de kiem tra co the an dc pika khong
    /// </summary>
    /// <param name="pos1"></param>
    /// <param name="pos2"></param>
    /// <returns></returns>
    List<Vector3> CanEatByPos(Vector3 pos1, Vector3 pos2, GameObject obj_Parent)
    {
        // The two positions must share an x or a y. The walk moves one grid step at a time and
        // stops at the first occupied cell; the path counts only if it reaches pos2.
        if (Mathf.Abs(pos1.x - pos2.x) < SpecialParameters.epsilon || Mathf.Abs(pos1.y - pos2.y) < SpecialParameters.epsilon) // tra ve true khi 2 dong deu tren 1 dg thang
        {
            float distance;
            if (Mathf.Abs(pos1.x - pos2.x) < SpecialParameters.epsilon)
            {
                // Same x means a vertical walk, so the step is the vertical spacing.
                distance = UIGame.instan.v2_DisPikachu.y;
            }
            else
            {
                distance = UIGame.instan.v2_DisPikachu.x;
            }

            Vector3 posSum = pos1;
            List<Vector3> lis_PosCanMove = new List<Vector3>();
            do
            {
                lis_PosCanMove.Add(posSum);
                posSum = Vector3.MoveTowards(posSum, pos2, distance);
            }
            while (FindObjByPos(obj_Parent, posSum) == null && posSum != pos2);

            if (posSum == pos2)
            {
                return lis_PosCanMove;
            }
        }
        return null;
    }
    /// <summary>
    /// Nếu 2 obj không trên 1 đường thẳng, phải đi vuông góc mới ăn đc
    /// Hàm này tìm đường đi với nhiều nhất 2 góc vuông
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    /// <returns></returns>
    List<Vector3> CanEatCase2(Vector3 pos1, Vector3 pos2, GameObject obj_ParentPikachu)
    {
        // Corner sharing pos1's x and pos2's y; the other corner is tried below. Each corner must
        // be empty.
        Vector3 pos3 = new Vector3(pos1.x, pos2.y, pos1.z);
        if (FindObjByPos(obj_ParentPikachu, pos3) == null)
        {
            List<Vector3> lis_PosCanMove1 = CanEatByPos(pos1, pos3, obj_ParentPikachu);
            List<Vector3> lis_PosCanMove2 = CanEatByPos(pos3, pos2, obj_ParentPikachu);

            if (lis_PosCanMove1 != null && lis_PosCanMove2 != null)
            {
                lis_PosCanMove1.AddRange(lis_PosCanMove2);

                return lis_PosCanMove1;
            }
        }

        Vector3 pos4 = new Vector3(pos2.x, pos1.y, pos1.z);
        if (FindObjByPos(obj_ParentPikachu, pos4) == null)
        {
            List<Vector3> lis_PosCanMove1 = CanEatByPos(pos1, pos4, obj_ParentPikachu);
            List<Vector3> lis_PosCanMove2 = CanEatByPos(pos4, pos2, obj_ParentPikachu);

            if (lis_PosCanMove1 != null && lis_PosCanMove2 != null)
            {
                lis_PosCanMove1.AddRange(lis_PosCanMove2);

                return lis_PosCanMove1;
            }
        }

        return null;
    }


    /// <summary>
    /// Chia làm 2 trường hợp
    /// Trường hợp 1: có thể tìm tới đc
    /// Trường hợp 2: Không thể tìm tới đc
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    /// <returns></returns>
    List<Vector3> CanEatCase3(Vector3 pos1, Vector3 pos2, GameObject obj_ParentPikachu)
    {
        // Candidate turn points come only from cells where tiles have been removed, so a path out
        // through the empty border ring depends on what is in parentPikachuOff.
        List<Vector3> lis_PosCanMove = CanMoveToObj(Lis_PosCanCheck(obj_ParentPikachu, pos1), obj_ParentPikachu, pos1, pos2);
        return lis_PosCanMove;
    }


    /// <summary>
    /// Kiểm tra xem vị trí mấy có thể đi dc từ điểm xuất phát xong 2 ngẫu 
    /// có thể sửa riêng theo gốc toa độ xOy
    /// </summary>
    /// <param name="matt"></param>
    /// <param name="pos1"></param>
    /// <returns></returns>
    List<Vector3> Lis_PosCanCheck(GameObject obj_ParentPikachu, Vector3 pos1)
    {
        List<Vector3> lis_Point = new List<Vector3>();
        GameObject pikachuOff = GameController.instan.parentPikachuOff;

        // Keeps every cleared cell that pos1 can reach in a straight line, in reverse child order.
        for (int i = pikachuOff.transform.childCount - 1; i >= 0; i--)
        {
            Vector3 pikachuSelected = pikachuOff.transform.GetChild(i).transform.localPosition;
            if (CanEatByPos(pos1, pikachuSelected, obj_ParentPikachu) != null)
            {
                lis_Point.Add(pikachuSelected);
            }
        }
        return lis_Point;
    }



    /// <summary>
    /// Tim duong di tu trung gian cac diem check
    /// </summary>
    /// <param name="j"></param>
    /// <param name="matt"></param>
    /// <param name="obj_ParentPikachu"></param>
    /// <param name="pos1"></param>
    /// <param name="pos2"></param>
    /// <returns></returns>
    List<Vector3> CanMoveToObj(List<Vector3> lis_PosCheck, GameObject obj_ParentPikachu, Vector3 pos1, Vector3 pos2)
    {
        List<Vector3> lis_PosCanMove = null;

        int i = 0;
        // The loop counter moves one past the candidate that succeeded, hence i-- below.
        for (; lis_PosCanMove == null && i < lis_PosCheck.Count; i++)
        {
            lis_PosCanMove = CanEatCase2(lis_PosCheck[i], pos2, obj_ParentPikachu);
        }
        if (lis_PosCanMove != null)
        {
            i--;
            List<Vector3> lisPosCanMove1 = CanEatByPos(pos1, lis_PosCheck[i], obj_ParentPikachu);
            lisPosCanMove1.AddRange(lis_PosCanMove);
            return lisPosCanMove1;
        }
        return null;
    }

    /// <summary>
    /// BẮT ĐẦU TẠO MA TRẬN
    /// </summary>
    /// <param name="rowMap"></param>
    /// <param name="columMap"></param>
    /// <param name="typeEnemyMax"></param>
    /// <returns></returns>
    int[,] CreatNewMap(int rowMap, int columMap, int typeEnemyMax)
    {
        // Cells left at 0 form the empty border ring; only indexes 1 to rowMap-2 and 1 to
        // columMap-2 get tiles.
        int[,] matrix = new int[rowMap, columMap];
        int numObj = (rowMap - 2) * (columMap - 2);
        //Lưu tất cả các obj random vào list lis_PikachuRandom
        int lenghtObj = numObj / typeEnemyMax;
        List<int> lis_PikachuRandom = new List<int>();

        while (lis_PikachuRandom.Count < numObj)
        {
            while (lis_PikachuRandom.Count < numObj)
            {
                int obj_instantiate, numEntieCountInRandom;
                // Each type gets an even run of tiles, up to lenghtObj rounded up to even, so
                // every type can be paired; after the first pass runs are 2 long.
                numEntieCountInRandom = Random.Range(1, lenghtObj + 1);
                if (numEntieCountInRandom % 2 != 0)
                {
                    numEntieCountInRandom++;
                }
                // The upper bound of int Random.Range is excluded, so the value typeEnemyMax is
                // never placed here.
                obj_instantiate = Random.Range(1, typeEnemyMax);

                for (int j = 0; j < numEntieCountInRandom; j++)
                {
                    lis_PikachuRandom.Add(obj_instantiate);
                }
            }
            lenghtObj = 2;
        }

        // Runs are even, so any overflow beyond numObj is removed two at a time from the front to
        // keep types paired.
        while (lis_PikachuRandom.Count > numObj)
        {
            lis_PikachuRandom.RemoveAt(0);
            lis_PikachuRandom.RemoveAt(0);
        }

        print("Lis.length: " + lis_PikachuRandom.Count);
        // Takes one pair out of the list and places it at two cells on the same inner edge line,
        // so at least one pair starts with a clear straight path.
        int objHoder = lis_PikachuRandom[0];
        lis_PikachuRandom.RemoveAt(0);
        lis_PikachuRandom.RemoveAt(0);
        print("Lis.lengthRemo: " + lis_PikachuRandom.Count);
        // Needs enough rows and columns that these ranges are not empty; e.g. rowMap 9 gives r1 in
        // 1..3 and r2 in 5..7.
        int r1 = Random.Range(1, rowMap / 2 - 1);
        int r2 = Random.Range(rowMap / 2 + 1, rowMap - 1);
        int c1 = Random.Range(1, columMap / 2 - 1);
        int c2 = Random.Range(columMap / 2 + 1, columMap - 1);

        int range = Random.Range(0, 4);
        switch (range)
        {
            case 0:
                matrix[r1, columMap - 2] = objHoder;
                matrix[r2, columMap - 2] = objHoder;
                break;
            case 1:
                matrix[r1, 1] = objHoder;
                matrix[r2, 1] = objHoder;
                break;
            case 2:
                matrix[rowMap - 2, c1] = objHoder;
                matrix[rowMap - 2, c2] = objHoder;
                break;
            case 3:
                matrix[1, c1] = objHoder;
                matrix[1, c2] = objHoder;
                break;
        }

        //Replace new position random
        for (int i = 0; i < 20; i++)
        {
            int rm1 = Random.Range(0, lis_PikachuRandom.Count);
            int rm2 = (rm1 > (lis_PikachuRandom.Count - rm1) ? Random.Range(0, rm1) : Random.Range(rm1 + 1, lis_PikachuRandom.Count));
            int hd = lis_PikachuRandom[rm1];
            lis_PikachuRandom[rm1] = lis_PikachuRandom[rm2];
            lis_PikachuRandom[rm2] = hd;
        }

        //add value to matrix
        int numAdd = 0;
        for (int i = 1; i < rowMap - 1; i++)
        {
            for (int j = 1; j < columMap - 1; j++)
            {
                // Skips the two cells holding the placed pair; the rest of the inner grid is
                // filled in row order.
                if (matrix[i, j] == 0)
                {
                    matrix[i, j] = lis_PikachuRandom[numAdd];
                    numAdd++;
                }
            }
        }
        return matrix;
    }

}
