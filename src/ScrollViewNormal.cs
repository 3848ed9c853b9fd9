/*
 * Runs a horizontal carousel: the children of parentLisObj are lined up on one row, and the parent
 * is moved in x by dragging, by a flick or by tapping two named buttons. Update reads pointer
 * input each frame. While the pointer is held, Update drags the parent. After release, it either
 * starts a flick through the parent's Rigidbody2D velocity, kept in force, or sets posTarget so
 * MoveParentToPosTarget eases the nearest item onto pointMiddle. posNone means no target is set,
 * and a nonzero force means a flick is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollViewNormal : MonoBehaviour {
    /// <summary>
    /// Holds the first instance that runs Start; later instances leave it unchanged.
    /// </summary>
    public static ScrollViewNormal instan;
    [SerializeField]
    private float epsilon = 0.1f;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float force1;
    [SerializeField]
    private float drag;
    [SerializeField]
    private string nameButtonLeft;
    [SerializeField]
    private string nameButtonRight;
    [SerializeField]
    private Transform pointMiddle;
    [SerializeField]
    private Transform parentLisObj;
    [SerializeField]
    private new Camera camera;
    /// <summary>
    /// This is the flick velocity in x. It is drained by drag while items pass the middle, and it
    /// is zero when no flick runs.
    /// </summary>
    private float force = 0;
    private Vector3 pointLeft;
    private Vector3 pointRight;
    private List<Transform> lisObjItem = new List<Transform>();
    /// <summary>
    /// Grab offset between pointer x and parent x, so the row moves with the pointer instead of
    /// jumping to it.
    /// </summary>
    private float xFloat;
    /// <summary>
    /// Sentinel for no target or no press. It lies so far away that a release compared against it
    /// never counts as a tap.
    /// </summary>
    private Vector3 posNone = new Vector3(-10000, -10000, -10000);
    private Vector3 posMouseDown;
    private RaycastHit hit;
    private Vector3 posTarget;
    private int offsetTouch = 0;

    void Start()
    {
        if (instan == null)
        {
            instan = this;
        }
        // With two or fewer children the list stays empty, and Update then returns at once.
        if (parentLisObj.childCount > 2)
        {
            SetListPosItem();
        }
        else
        {
            print("Can 1 danh sach lisObjItem nhieu hon 2 obj");
        }
    }

    public void SetListPosItem()
    {
        // Children are aligned to child 0's y and z and kept in hierarchy order. That order must
        // run left to right, since index 0 is treated as the left end. It runs again when pages are
        // added, so the list is built anew.
        lisObjItem.Clear();
        float yPos = parentLisObj.transform.GetChild(0).transform.position.y;
        float zPos = parentLisObj.transform.GetChild(0).transform.position.z;
        for (int i = 0; i < parentLisObj.childCount; i++)
        {
            parentLisObj.transform.GetChild(i).transform.position = new Vector3(parentLisObj.transform.GetChild(i).transform.position.x, yPos, zPos);
            lisObjItem.Add(parentLisObj.transform.GetChild(i).transform);
        }
        // Drag limits lie 20 world units on either side of the middle. Free dragging stops once
        // the first item passes pointRight or the last item passes pointLeft.
        pointLeft = new Vector3(pointMiddle.position.x - 20, yPos, zPos);
        pointRight = new Vector3(pointMiddle.position.x + 20, yPos, zPos);
        pointMiddle.position = new Vector3(pointMiddle.position.x, yPos, zPos);
        posTarget = posNone;
    }

    void Update()
    {
        if (!parentLisObj.gameObject.activeInHierarchy || lisObjItem.Count == 0)
            return;
        Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition); Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out hit);
        if (Input.GetMouseButtonDown(0))
        {
            if (hit.collider != null)
            {
                posMouseDown = mouseWorldPosition;
            }
            xFloat = mouseWorldPosition.x - parentLisObj.transform.position.x;
        }
        // Re-anchors the grab offset whenever the number of touches changes, so adding or lifting
        // a finger does not make the row jump.
        if (Input.touchCount != offsetTouch)
        {
            offsetTouch = Input.touchCount;
            xFloat = mouseWorldPosition.x - parentLisObj.transform.position.x;
        }
        if (Input.GetMouseButton(0) == true)
        {
            // Past either limit, only movement back toward the inside is applied. That means
            // leftward when the first item is beyond pointRight, and rightward when the last item
            // is beyond pointLeft.
            if (lisObjItem[0].position.x < pointRight.x && lisObjItem[lisObjItem.Count - 1].position.x > pointLeft.x)
            {
                parentLisObj.transform.position = new Vector3(mouseWorldPosition.x - xFloat, parentLisObj.transform.position.y, parentLisObj.transform.position.z);
                ResetPosTarget();
            }
            else if (lisObjItem[0].position.x >= pointRight.x)
            {
                if (Input.GetAxisRaw("Mouse X") < 0)
                {
                    parentLisObj.transform.position = new Vector3(mouseWorldPosition.x - xFloat, parentLisObj.transform.position.y, parentLisObj.transform.position.z);
                    ResetPosTarget();
                }
            }
            else if (lisObjItem[lisObjItem.Count - 1].position.x <= pointLeft.x && Input.GetAxisRaw("Mouse X") > 0)
            {
                parentLisObj.transform.position = new Vector3(mouseWorldPosition.x - xFloat, parentLisObj.transform.position.y, parentLisObj.transform.position.z);
                ResetPosTarget();
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                // A tap is a release within epsilon of a press that began on a collider. After any
                // other press, posMouseDown still holds posNone, so this distance test fails.
                if (hit.collider != null && Vector2.Distance(posMouseDown, mouseWorldPosition) < epsilon)
                {
                    if (hit.collider.gameObject.name == nameButtonLeft)
                    {
                        // The left button brings the next item (index + 1) to the middle. Past the
                        // last item, it flicks the row with -force1 instead.
                        int iz = ObjMiddleIndexIntList() + 1;
                        if (iz <= lisObjItem.Count - 1)
                        {
                            caculaterPosTarget(lisObjItem[iz].position);

                        }
                        else
                        {
                            AddForce(-force1);
                        }
                    }
                    else if (hit.collider.gameObject.name == nameButtonRight)
                    {
                        int iz = ObjMiddleIndexIntList() - 1;
                        if (iz >= 0)
                        {
                            caculaterPosTarget(lisObjItem[iz].position);
                        }
                        else
                        {
                            AddForce(force1);
                        }
                    }
                }
                else
                {
                    // Flick strength is the raw horizontal pointer movement times force1. For
                    // example, Mouse X 0.5 with force1 10 gives force 5, while a result within
                    // epsilon snaps to the nearest item instead.
                    float forceFloat = (Input.GetAxisRaw("Mouse X") * force1);
                    if (forceFloat > epsilon || forceFloat < -epsilon)
                    {
                        force = forceFloat;
                    }
                    else
                    {
                        CheckObjScaleMaxIntoMiddle();
                    }
                }
                posMouseDown = posNone;
            }
            // This runs on every frame the pointer is up. If the row has been pulled past an end,
            // the end item is snapped back onto the middle and any flick stops.
            if (lisObjItem[0].position.x > (pointMiddle.position.x + epsilon))
            {
                caculaterPosTarget(lisObjItem[0].position);
                ResetForce();
            }
            else if (lisObjItem[lisObjItem.Count - 1].position.x < (pointMiddle.position.x - epsilon))
            {
                caculaterPosTarget(lisObjItem[lisObjItem.Count - 1].position);
                ResetForce();
            }
            if (posTarget != posNone)
            {
                ResetForce();
                MoveParentToPosTarget();
            }
        }
        CheckScaleObjAndMoveFlowForce();
    }
    /// <summary>
    /// Returns the index of the item nearest pointMiddle in x and y. Ties keep the lower index,
    /// because only a strictly smaller distance replaces it.
    /// </summary>
    int ObjMiddleIndexIntList()
    {
        float dis = Vector2.Distance(lisObjItem[0].position, pointMiddle.position);
        int idz = 0;
        for (int i = 0; i < lisObjItem.Count; i++)
        {
            float temp = Vector2.Distance(lisObjItem[i].position, pointMiddle.position);
            if (temp < dis)
            {
                dis = temp;
                idz = i;
            }
        }
        return idz;
    }
    void ResetPosTarget()
    {
        posTarget = posNone;
    }

    /// <summary>
    /// Writes the parent's x velocity directly. A zero force, with the pointer up and no target
    /// pending, hands over to a snap onto the nearest item, which is how a flick settles.
    /// </summary>
    void AddForce(float f)
    {
        parentLisObj.GetComponent<Rigidbody2D>().velocity = new Vector2(f, 0);
        if (f == 0)
        {
            if (!Input.GetMouseButton(0) || Input.touchCount == 0)
            {
                if (posTarget == posNone)
                {
                    CheckObjScaleMaxIntoMiddle();
                }
            }
        }
    }

    void CheckObjScaleMaxIntoMiddle()
    {
        Vector3 posObjChosed = lisObjItem[ObjMiddleIndexIntList()].position;
        if (posObjChosed != pointMiddle.position)
        {
            caculaterPosTarget(posObjChosed);
        }
    }
    void ResetForce()
    {
        force = 0;
        parentLisObj.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }
    /// <summary>
    /// Sets the parent position that puts the given item on pointMiddle by shifting the parent
    /// against the item's side by its distance. For example, parent x 0, item x 3 and middle x 0
    /// give a target x of -3.
    /// </summary>
    void caculaterPosTarget(Vector3 posObjChosed)
    {
        float dis = Vector2.Distance(posObjChosed, new Vector2(pointMiddle.position.x, pointMiddle.position.y));
        posTarget = parentLisObj.position - new Vector3(dis * (posObjChosed.x > pointMiddle.position.x ? 1 : -1), 0, 0);
    }

    void MoveParentToPosTarget()
    {
        // Eases by a fixed share of the remaining gap each frame. With speed 10 and a 0.016 s
        // frame that share is about 16%, and the move snaps and clears the target once within
        // epsilon.
        Vector3 posSrc = Vector3.Lerp(parentLisObj.position, posTarget, Time.deltaTime * speed);
        parentLisObj.position = posSrc;
        if (Vector2.Distance(parentLisObj.position, posTarget) < epsilon)
        {
            parentLisObj.position = posTarget;
            posTarget = posNone;
        }
    }

    /// <summary>
    /// Brakes a flick. Each item within epsilon + drag of the middle takes drag off force, so
    /// several items near the middle brake several times in one frame. An end item near the middle,
    /// or force falling within drag + epsilon, stops the flick.
    /// </summary>
    void CheckScaleObjAndMoveFlowForce()
    {
        if (force != 0)
        {
            for (int i = 0; i < lisObjItem.Count; i++)
            {
                if (Mathf.Abs(lisObjItem[i].position.x - pointMiddle.position.x) < (epsilon + drag))
                {
                    if (i == 0 || i == lisObjItem.Count - 1)
                    {
                        ResetForce();
                    }
                    else if (force > (drag + epsilon))
                    {
                        force -= drag;
                    }
                    else if (force < (-drag - epsilon))
                    {
                        force += drag;
                    }
                    else
                    {
                        ResetForce();
                    }
                }
                AddForce(force);
            }
        }
    }
}
