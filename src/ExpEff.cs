/*
 * One pooled experience popup. showExpEff shows its sprite and restarts its position, alpha and
 * scale tweens along the given path. finishTweening hides the sprite and hands the popup back to
 * its controller's free list; until then it stays out of the pool.
 */
using UnityEngine;

public class ExpEff : MonoBehaviour {
    public ExpEffViewController controller;
    public TweenPosition tp_eff;
    public TweenAlpha ta_eff;
    public TweenScale ts_eff;
    public UISprite uis_root;

	public void showExpEff(Vector3 from, Vector3 to) {
        uis_root.enabled = true;
        tp_eff.from = from;
        tp_eff.to = to;
        tp_eff.ResetToBeginning();
        tp_eff.Play();
        ta_eff.ResetToBeginning();
        ta_eff.Play();
        ts_eff.ResetToBeginning();
        ts_eff.Play();
    }


    public void finishTweening()
    {
        uis_root.enabled = false;
        controller.endExp(this);
    }
}
