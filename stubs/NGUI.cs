// Stand-in for the NGUI toolkit: widgets keep their text and colour; a tween moves its value from
// `from` to `to` over `duration` seconds while it is enabled.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, BounceIn, BounceOut }
	public Method method;
	public float duration = 1;
	float startTime = -1;

	void Update()
	{
		if (startTime < 0) startTime = Time.time;
		float t = duration > 0 ? Mathf.Clamp01((Time.time - startTime) / duration) : 1;
		Sample(method == Method.BounceIn ? 1 - Bounce(1 - t) : method == Method.BounceOut ? Bounce(t) : t);
	}

	// Reaches 1 at a third of the way, then bounces back less and less until it rests there.
	static float Bounce(float t) { return 1 - Mathf.Abs(Mathf.Cos(t * 1.5f * Mathf.PI)) * (1 - t); }

	protected abstract void Sample(float factor);
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Sample(float factor) { GetComponent<UIWidget>().color = Color.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
