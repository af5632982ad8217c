// NGUI の代役: ウィジェットは状態だけを持つ(描画しない)。
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public float fillAmount = 1f;
	public Color color = Color.white;
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond;
	public string namePrefix;
}

// タッチとカメラ: ホストがタッチの位置を設定する
public class UICamera
{
	public class MouseOrTouch
	{
		public Vector3 pos;
	}

	/// <summary>
	/// Fixed here; NGUI returns the camera of its first UICamera.
	/// </summary>
	public static readonly Camera mainCamera = new Camera();
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
