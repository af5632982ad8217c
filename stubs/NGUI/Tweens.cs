// NGUI のトゥイーンの代役: from から to へ duration 秒かけて変化し、終わると無効になって
// eventReceiver へ callWhenFinished を送る。ignoreTimeScale が true なら timeScale に関係なく進む。
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	private float elapsed;

	void Update()
	{
		elapsed += ignoreTimeScale ? Engine.FrameTime : Time.deltaTime;
		float factor = duration > 0f ? System.Math.Min(1f, elapsed / duration) : 1f;
		Sample(factor);
		if (factor < 1f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
	}

	protected abstract void Sample(float factor);

	protected static float Lerp(float from, float to, float factor)
	{
		return from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>
	/// Empty in this stub, so the alpha never changes, unlike NGUI's TweenAlpha, which sets the
	/// widget's alpha.
	/// </summary>
	protected override void Sample(float factor)
	{
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}
