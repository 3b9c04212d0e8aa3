// Replacement for NGUI's tweens (global namespace). They run on unscaled time, so menus fade in while
// the game is paused.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }
	public enum Method { Linear }

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public bool steeperCurves;
	public float duration = 1f;
	protected float factor;

	protected void Update() {
		factor += Time.unscaledDeltaTime / duration;
		if (style == Style.Once && factor >= 1) {
			factor = 1;
			enabled = false;
		}
		OnUpdate(style == Style.Once ? factor : style == Style.Loop ? factor % 1 : 1 - Math.Abs(1 - factor % 2));
	}

	protected abstract void OnUpdate(float value);
}

// Eases the alpha of the UIWidget on its object.
public class TweenAlpha : UITweener {
	public float from, to;
	UIWidget widget;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (!tween) tween = go.AddComponent<TweenAlpha>();
		tween.widget = go.GetComponent<UIWidget>();
		tween.from = tween.widget.alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}

	protected override void OnUpdate(float value) { widget.alpha = from + (to - from) * value; }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	protected override void OnUpdate(float value) { transform.localPosition = from + (to - from) * value; }
}
