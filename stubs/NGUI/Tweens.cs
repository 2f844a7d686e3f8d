// Stand-in for NGUI's tweens (no NGUI here): UITweener and the position, scale, colour, alpha and transform tweens.
using AnimationOrTween;
using UnityEngine;

// The factor runs from 0 (from) to 1 (to) over duration seconds while the tween is enabled.
public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	// Called after a Once tween reaches its end and disables itself.
	public System.Action onFinished;

	float factor;
	Direction direction = Direction.Forward;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

	public void Play(bool forward = true) {
		direction = forward ? Direction.Forward : Direction.Reverse;
		enabled = true;
	}

	public void ResetToBeginning() {
		factor = direction == Direction.Forward ? 0f : 1f;
		Sample(factor);
	}

	void Update() {
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * (int)direction;
		bool finished = false;
		if (style == Style.Loop) {
			if (factor > 1f || factor < 0f) factor -= Mathf.Floor(factor);
		} else if (style == Style.PingPong) {
			if (factor > 1f) { factor = 2f - factor; direction = Direction.Reverse; }
			else if (factor < 0f) { factor = -factor; direction = Direction.Forward; }
		} else if (factor >= 1f || factor <= 0f) {
			factor = Mathf.Clamp01(factor);
			finished = true;
		}
		Sample(factor);
		if (finished) {
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

// Tints the UIWidget on the same object.
public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;

	protected override void Sample(float f) {
		var w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

// Fades the UIWidget on the same object.
public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;

	protected override void Sample(float f) {
		var w = GetComponent<UIWidget>();
		if (w != null) w.color.a = Mathf.Lerp(from, to, f);
	}
}

// Moves and scales this transform between the local position and scale of two others.
public class TweenTransform : UITweener {
	public Transform from, to;

	protected override void Sample(float f) {
		if (from == null || to == null) return;
		transform.localPosition = Vector3.Lerp(from.localPosition, to.localPosition, f);
		transform.localScale = Vector3.Lerp(from.localScale, to.localScale, f);
	}
}
