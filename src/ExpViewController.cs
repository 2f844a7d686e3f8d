/*
 * Keeps the experience label and slider in sync with GameController. Start shows the current exp
 * and requirement, and each OnAddExp event plays a sound and redraws both. A level-up only plays
 * its sound.
 */
using UnityEngine;

public class ExpViewController : MonoBehaviour {
    public UILabel uiLabel_Exp;
    public UISlider uiSlider_Exp;

	void Awake ()
    {
        addListener();
    }

    void Start()
    {
        updateExpState(GameController.GetCurrentExp(), GameController.GetCurrentLvRequireExp());
    }

    void addListener()
    {
        GameController.OnLevelUp += onLevelup;
        GameController.OnAddExp += onAddExp;
    }

    void removeListener()
    {
        GameController.OnLevelUp -= onLevelup;
        GameController.OnAddExp -= onAddExp;
    }

    void OnDestroy()
    {
        removeListener();
    }

    #region Event Handling
    void onAddExp(int currentExp, int requireExp)
    {
        AudioSet.playSFX("addExp");
        updateExpState(currentExp, requireExp);
    }

    void onLevelup(int lv)
    {
        AudioSet.playSFX("levelUp");
    }
    #endregion

    /// <summary>
    /// Example: 30 and 120 show "30/120" and a slider value of 0.25. A requirement of 0 makes the
    /// float division yield infinity or NaN rather than throw.
    /// </summary>
    void updateExpState(int currentExp, int requireExp)
    {
        uiLabel_Exp.text = currentExp + "/" + requireExp;
        updateExpSlider((float)currentExp / requireExp);
    }

    void updateExpSlider(float f)
    {
        uiSlider_Exp.sliderValue = f;
    }
}
