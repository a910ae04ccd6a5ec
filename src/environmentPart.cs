/*
 * Runs one level segment that shows up to three randomly chosen pluggable items and an optional
 * credit item. Items come from a pool that init builds once from the prefabs whose IDs are
 * unlocked. init must run before the drag and movement methods, because they read the pool and
 * credit object it creates. OnEnable adds newly unlocked items to the pool, and both it and init
 * then start resetPart. During play, dragging and dragged steer one item's plug, playerMoved
 * triggers items the player passes near, and turnAnim plays the plug turn whose mirroring
 * resetPart undoes on the next reset.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public class EnvironmentPart : MonoBehaviour
{

    [SerializeField]
    int ID;

    [SerializeField]
    public Transform beginPoint, endPointBroken, endPoint;

    [SerializeField]
    Type type;

    [SerializeField]
    float length;

	public PointsCounter pointsCounter;

    public CreditsManager creditsManager;

    public enum Type
    {
        LeftBroken, RightBroken, NoneBroken
    }

    /// <summary>
    /// Cleared by dragging on the first call of a drag so that later calls keep moving the same
    /// pool index; dragged sets it again.
    /// </summary>
    bool canIndexBeChanged = true;

    [SerializeField]
    Animator plugAnimator;

    [SerializeField]
    Animator pinsAnimator;

    [SerializeField]
    Transform[] phonesTransforms;

    [SerializeField]
    Transform creditSlotTransform;

    [SerializeField]
    GameObject creditPrefab;

    /// <summary>
    /// The single credit item made by init. It is kept outside itemsPool and placed at
    /// creditSlotTransform's local position.
    /// </summary>
    PluggablePhone creditObj;

    [SerializeField]
    Transform trail;

    [SerializeField]
    bool yAxis;


    
    public Type getType()
    {
        return type;
    }

    [SerializeField]
    GameObject[] startObjs;

    /// <summary>
    /// Hides the start objects; resetPart turns them back on.
    /// </summary>
    public void setStartObj()
    {
        foreach (GameObject obj in startObjs)
        {
            obj.SetActive(false);
        }
    }

    public UnlockableManager unlockableManager;

    

    [SerializeField]
    List<GameObject> itemsPrefabs;
    /// <summary>
    /// Holds every instantiated item. resetPart reorders it so that the items it placed sit at the
    /// front.
    /// </summary>
    List<PluggablePhone> itemsPool;


    public void init()
    {
        // The pool is built only on the first call; later calls just reset the part.
        if (itemsPool == null)
        {
            itemsPool = new List<PluggablePhone>();
            unlockedItems = unlockableManager.getUnlockedBalls();
            for (int i = 0; i < itemsPrefabs.Count; i++)
            {
                if (!unlockedItems.Contains(itemsPrefabs[i].GetComponent<PluggablePhone>().ID))
                {
                    continue;
                }
                // Three instances are made for each unlocked prefab, so up to three copies of one
                // kind can appear at once.
                for (int j = 0; j < 3; j++)
                {
                    GameObject temp = Instantiate(itemsPrefabs[i]);
                    temp.GetComponent<PluggablePhone>().yAxis = yAxis;
                    temp.transform.parent = transform;
                    temp.SetActive(false);
                    itemsPool.Add(temp.GetComponent<PluggablePhone>());
                }
            }
            creditObj = Instantiate(creditPrefab).GetComponent<PluggablePhone>();
            creditObj.transform.parent = transform;
            creditObj.gameObject.SetActive(false);
            creditObj.creditsManager = creditsManager;
            creditObj.pointsCounter = pointsCounter;
            creditObj.yAxis = yAxis;
            creditObj.transform.localPosition = creditSlotTransform.localPosition;
        }
        StartCoroutine("resetPart");
    }

    GameObject o;
    Transform t;

    /// <summary>
    /// Set when turnAnim mirrors the plug and trail for dir 1, so that resetPart flips them back
    /// once.
    /// </summary>
    bool toResetSide = false;

    List<int> unlockedItems;

    IEnumerator resetPart()
    {
        foreach (GameObject o in startObjs)
        {
            o.SetActive(true);
        }
        // A part without a plug animator only gets its start objects back and never places items
        // or the credit.
        if (plugAnimator == null)
        {
            yield break;
        }
        plugAnimator.enabled = false;
        // A trail time of 0 stops the trail from drawing until turnAnim raises it.
        trail.GetComponent<TrailRenderer>().time = 0;
        plugAnimator.transform.localPosition = new Vector3(0, 0, 0);
        plugAnimator.transform.localEulerAngles = new Vector3(0, 0, 0);
        pinsAnimator.enabled = false;
        pinsAnimator.transform.localPosition = pinsAnimatorStartPos;
        trail.localPosition = new Vector3(0, -0.2f, 1);
        if (toResetSide)
        {
            Vector3 scaleTemp = plugAnimator.transform.parent.localScale;
            scaleTemp.x *= -1;
            plugAnimator.transform.parent.localScale = scaleTemp;

            scaleTemp = trail.localScale;
            scaleTemp.x *= -1;
            trail.localScale = scaleTemp;
            toResetSide = false;
        }
        
        foreach (PluggablePhone p in itemsPool)
        {
            p.gameObject.SetActive(false);
        }
        creditObj.gameObject.SetActive(false);
        // Each pick moves to the front of the pool, so afterwards indices 0, 1 and 2 hold the
        // items at slots 0, 1 and 2: i=0 uses slot 2, and i=2 uses slot 0 and ends up first. Picks
        // are independent, so one instance can be picked again and moved to a later slot.
        for (int i = 0; i < 3; i++)
        {
            PluggablePhone phone = itemsPool[UnityEngine.Random.Range(0, itemsPool.Count)];
            phone.transform.position = phonesTransforms[2-i].position;
            if (phone.pointsCounter == null)
            {
                phone.pointsCounter = pointsCounter;
            }
            phone.gameObject.SetActive(true);
            itemsPool.Remove(phone);
            itemsPool.Insert(0, phone);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                phone.setDir(-1);
            }
            else
            {
                phone.setDir(1);
            }
            // There is one chance in four that a placed item stays hidden, which leaves its slot
            // empty.
            if (UnityEngine.Random.Range(0, 4) == 0)
            {
                phone.gameObject.SetActive(false);
            }
            else
            {
                phone.gameObject.SetActive(true);

            }
        }
        lastDraggedPart = null;
        // The credit shows with one chance in three, facing a random direction.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            creditObj.gameObject.SetActive(true);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                creditObj.setDir(1);
            }
            else
            {
                creditObj.setDir(-1);
            }
        }
        else
        {
            creditObj.gameObject.SetActive(false);
        }
        creditObj.creditsManager = creditsManager;
        creditObj.pointsCounter = pointsCounter;
    }

    private void OnEnable()
    {
        // Skips the first enable, which happens before init has built the pool.
        if (itemsPool == null)
        {
            return;
        }
        // Only entries past the old count are treated as new, so this relies on newly unlocked IDs
        // being appended. Each new ID gets one instance, not three as in init.
        List<int> unlockedItemsNow = unlockableManager.getUnlockedBalls();
        if (unlockedItemsNow.Count > unlockedItems.Count)
        {
            for (int i = unlockedItems.Count; i < unlockedItemsNow.Count; i++)
            {
                foreach (GameObject prefab in itemsPrefabs)
                {
                    if (prefab.GetComponent<PluggablePhone>().ID == unlockedItemsNow[i])
                    {
                        GameObject temp = Instantiate(prefab);
                        temp.SetActive(false);
                        temp.GetComponent<PluggablePhone>().yAxis = yAxis;
                        temp.transform.parent = transform;
                        itemsPool.Add(temp.GetComponent<PluggablePhone>());
                    }
                }
            }
            unlockedItems = unlockedItemsNow;
        }
        if (itemsPool != null)
        {
            StartCoroutine("resetPart");
        }
    }

    int dragIndex;

    PluggablePhone lastDraggedPart;

    /// <summary>
    /// Moves the first pool item whose active flag is set, and moves the credit only when no pool
    /// item qualifies. The index is fixed on the first call of a drag, so later calls keep moving
    /// that item even if an earlier one becomes active.
    /// </summary>
    public void dragging(int dir, float progress)
    {
        for (int i = 0; i < itemsPool.Count+1; i++)
        {
            if (i == itemsPool.Count)
            {
                //credit
                if (creditObj.gameObject.activeSelf)
                {
                    creditObj.movePlug(dir, progress);
                    lastDraggedPart = creditObj;
                }
            }
            else if (itemsPool[i].active)
            {
                if (canIndexBeChanged) {
                    dragIndex = i;
                    canIndexBeChanged = false;
                }
                itemsPool[dragIndex].movePlug(dir, progress);
                lastDraggedPart = itemsPool[dragIndex];
                break;
            }
        }
    }

    /// <summary>
    /// Ends a drag: it unlocks the index for the next drag and passes the final direction to the
    /// last item moved.
    /// </summary>
    public void dragged(int dir)
    {
        canIndexBeChanged = true;
        dragIndex = 0;
        if (lastDraggedPart != null)
        {
            lastDraggedPart.endedMovingPlug(dir);
        }
    }

    /// <summary>
    /// Hides every pooled item and the credit without changing the pool's order.
    /// </summary>
    public void disablePhones()
    {
        foreach (PluggablePhone phone in itemsPool)
        {
            phone.gameObject.SetActive(false);
        }
        creditObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reports each shown item or credit within 0.2 units of pos as passed through.
    /// </summary>
    public void playerMoved(Vector3 pos)
    {
        foreach (PluggablePhone p in itemsPool)
        {
            if (p.gameObject.activeSelf)
            {
                if (Vector3.Distance(pos, p.transform.position) < 0.2f)
                {
                    p.wentThrough();
                }
            }
        }
        if (creditObj.gameObject.activeSelf)
        {
            if (Vector3.Distance(pos, creditObj.transform.position) < 0.2f)
            {
                creditObj.wentThrough();
            }
        }
    }

    Vector3 pinsAnimatorStartPos;

    /// <summary>
    /// Enables the pins animator 0.05 seconds after turnAnim starts this coroutine.
    /// </summary>
    IEnumerator hidePins()
    {
        yield return new WaitForSeconds(0.05f);
        pinsAnimator.enabled = true;
    }

    /// <summary>
    /// dir -1 plays the turn as it is, while dir 1 first mirrors the plug's parent and the trail on
    /// x. Other values only lengthen the trail and start the pins. Trail time goes from the 0 set
    /// by resetPart to 5, so the trail draws during the turn.
    /// </summary>
    public void turnAnim(int dir)
    {
        if (plugAnimator == null)
        {
            return;
        }
        trail.GetComponent<TrailRenderer>().time = 5;
        StartCoroutine("hidePins");
        if (dir == -1)
        {
            plugAnimator.enabled = true;
            toResetSide = false;
        }
        else if (dir == 1)
        {
            toResetSide = true;
            Vector3 scaleTemp = plugAnimator.transform.parent.localScale;
            scaleTemp.x *= -1;
            plugAnimator.transform.parent.localScale = scaleTemp;

            scaleTemp = trail.localScale;
            scaleTemp.x *= -1;
            trail.localScale = scaleTemp;

            plugAnimator.enabled = true;
        }
    }

    /// <summary>
    /// Records the pins animator's rest position, which resetPart restores.
    /// </summary>
    void Start()
    {
        o = gameObject;
        t = transform;
        pinsAnimatorStartPos = pinsAnimator.transform.localPosition;
    }

    /// <summary>
    /// Caches on first use, so callers get the object even if Start has not run yet.
    /// </summary>
    public GameObject getGameObject()
    {
        if (o == null)
        {
            o = gameObject;
        }
        return o;
    }

    
    public Transform getTransform()
    {
        if (t == null)
        {
            t = transform;
        }
        return t;
    }

    public int getID()
    {
        return ID;
    }




}
