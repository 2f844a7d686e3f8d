/*
 * Pools ExpEff popups and plays one at the world point of each absorb-finished event. ee_expSlot
 * is the free list: showExp takes the first entry and removes it, and endExp, called by the popup
 * once its tweens finish, appends it back. When no popup is free, the event is dropped without any
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpEffViewController : MonoBehaviour {


    public Transform t_slot;
    public List<ExpEff> ee_expSlot;
    public Vector3 v_offsetStart;
    public Vector3 v_offsetEnd;

    private static ExpEffViewController _Instance = null;

    private void Awake()
    {
        if (FindObjectsOfType(typeof(ExpEffViewController)).Length > 1)
        {
            Debug.LogWarning("More than 1 ExpEffViewController. Destroy");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        addListener();
    }


    void addListener()
    {
        CreaturesResponseController.OnFinishAbsorb += onFinishAbsorb;
    }

    void removeListener()
    {
        CreaturesResponseController.OnFinishAbsorb -= onFinishAbsorb;
    }

    void OnDestroy()
    {
        removeListener();
    }

    void onFinishAbsorb(Vector3 v)
    {
        showExp(v); 
    }

	void Start () {
	    
	}
	
	void Update () {
	
	}

    /// <summary>
    /// The point is shifted by each offset to form the tween path. Example: v (1,2,0) with offsets
    /// (0,0.5,0) and (0,1.5,0) moves the popup from (1,2.5,0) to (1,3.5,0).
    /// </summary>
    void showExp(Vector3 v)
    {
        if (ee_expSlot.Count > 0)
        {
            Vector3 v1 = new Vector3(v.x + v_offsetStart.x, v.y + v_offsetStart.y, v.z + v_offsetStart.z);
            Vector3 v2 = new Vector3(v.x + v_offsetEnd.x, v.y + v_offsetEnd.y, v.z + v_offsetEnd.z);
            ee_expSlot[0].showExpEff(v1, v2);
            ee_expSlot.RemoveAt(0);
        }
    }

    public void endExp(ExpEff ee)
    {
        ee_expSlot.Add(ee);
    }


    #region Editor Utility
    /// <summary>
    /// Editor context-menu helper that refills the free list with every ExpEff under t_slot, in
    /// hierarchy order.
    /// </summary>
    [ContextMenu("Get Ref")]
    public void getRef()
    {
        ExpEff[] ee = t_slot.GetComponentsInChildren<ExpEff>();
        ee_expSlot = new List<ExpEff>();

        for (int i = 0; i < ee.Length; ++i)
        {
            ee_expSlot.Add(ee[i]);
        }
    }
    #endregion
}
