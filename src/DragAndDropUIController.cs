/*
 * Coordinates dragging UI items onto drop targets and reports each step through its delegates.
 * Awake publishes the component as the static instance and copies dropLocators into
 * availableDropLocators. Start registers each initDragableObjects entry, wiring the item's
 * callbacks so they forward the item's list index to this controller's delegates. When a drag
 * ends, the item is tested against each available, active locator in list order. The first hit
 * reports a drop; with no hit, the end is reported and the item snaps back.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragAndDropUIController : MonoBehaviour
{
    public delegate void OnDropFinishDelegate(int dragIndex, int DropIndex, JalratraUI_DragableItem obj, GameObject locator);

    public delegate void OnDragEndDelegate(int endIndex, JalratraUI_DragableItem obj);

    public delegate void OnClickDelegate(int clickIndex);

    public delegate void OnDragStartDelegate(int dragIndex);

    public delegate void OnDragMoveDelegate(int dragIndex, Vector3 delta);

    public static DragAndDropUIController instance;

    public bool isDraging;

    public List<Transform> dropLocators = new List<Transform>();

    [HideInInspector]
    public List<Transform> availableDropLocators = new List<Transform>();

    public List<JalratraUI_DragableItem> initDragableObjects = new List<JalratraUI_DragableItem>();

    [HideInInspector]
    public List<JalratraUI_DragableItem> dragableObjects = new List<JalratraUI_DragableItem>();

    /// <summary>
    /// Full width of the square drop zone; CheckIfIntersectInBoundary uses half of it, so a hit
    /// needs the positions within 37.5 units on both x and y.
    /// </summary>
    private float dropRadius = 75f;

    public OnDropFinishDelegate onDropFinishDelegate;

    public OnDragEndDelegate onDragEndDelegate;

    public OnClickDelegate onClickDelegate;

    public OnDragStartDelegate onDragStartDelegate;

    public OnDragMoveDelegate onDragMoveDelegate;

    public void AddDragableObject(JalratraUI_DragableItem tmp)
    {
        dragableObjects.Add(tmp);
        // The index is read once here and captured by every callback below, so later changes to
        // the list do not alter it.
        int index = dragableObjects.IndexOf(tmp);
        tmp.onDragEndDelegate = delegate
        {
            isDraging = false;
            // The loop index i is passed as DropIndex, so it is a position in dropLocators, not in
            // availableDropLocators.
            for (int i = 0; i < dropLocators.Count; i++)
            {
                if (!availableDropLocators.Contains(dropLocators[i]))
                {
                    continue;
                }
                if (dropLocators[i].gameObject.activeSelf)
                {
                    // On the first hit, the drop is reported before the drag end and the handler
                    // returns, so no further locator is checked and the item does not snap back.
                    if (CheckIfIntersectInBoundary(dropRadius, tmp.transform.localPosition, tmp.transform.GetOtherTransformLocalPosition(dropLocators[i].transform)))
                    {
                        if (onDropFinishDelegate != null)
                        {
                            onDropFinishDelegate(index, i, tmp, dropLocators[i].gameObject);
                        }
                        if (onDragEndDelegate != null)
                        {
                            onDragEndDelegate(index, tmp);
                        }
                        return;
                    }
                    continue;
                }
            }
            if (onDragEndDelegate != null)
            {
                onDragEndDelegate(index, tmp);
            }
            tmp.SnapBack();
        };
        tmp.onClickDelegate = delegate
        {
            if (onClickDelegate != null)
            {
                onClickDelegate(index);
            }
        };
        tmp.onDragStartDelegate = delegate
        {
            isDraging = true;
            if (onDragStartDelegate != null)
            {
                onDragStartDelegate(index);
            }
        };
        tmp.onDragMoveDelegate = delegate (Vector3 delta)
        {
            if (onDragMoveDelegate != null)
            {
                onDragMoveDelegate(index, delta);
            }
        };
    }

    public void RemoveDragableObject(JalratraUI_DragableItem tmp)
    {
        dragableObjects.Remove(tmp);
    }

    public bool CheckIfIntersectInBoundary(float range, Vector3 posA, Vector3 posB)
    {
        // Only x and y are compared; z is ignored.
        Vector3 vector = posA - posB;
        // With range 75, a difference of (30, -37.5) passes, while (38, 0) fails.
        if (Mathf.Abs(vector.x) <= range * 0.5f && Mathf.Abs(vector.y) <= range * 0.5f)
        {
            return true;
        }
        return false;
    }

    private void Initialize()
    {
        for (int i = 0; i < dropLocators.Count; i++)
        {
            availableDropLocators.Add(dropLocators[i]);
        }
    }

    private void AddInitDragableObjects()
    {
        for (int i = 0; i < initDragableObjects.Count; i++)
        {
            AddDragableObject(initDragableObjects[i]);
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Awake()
    {
        // Set in Awake so the instance exists before any Start runs; OnDestroy clears it again.
        instance = this;
        Initialize();
    }

    private void Start()
    {
        AddInitDragableObjects();
    }
}
