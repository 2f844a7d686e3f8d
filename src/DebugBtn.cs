/*
 * Debug button that, when clicked, restores all creatures through the assigned generator or resets
 * the level, depending on the selected dt.
 */
using UnityEngine;

public class DebugBtn : MonoBehaviour {
    public enum debugType
    {
        Regen,
        ResetLv,
    }

    
    public debugType dt;

    public CreatureGenerator cg;

    void OnClick()
    {
        switch (dt)
        {
            case debugType.Regen:
                cg.restoreAll();
                break;
            case debugType.ResetLv:
                GameController.ResetLv();
                break;
        }
    }	
}
