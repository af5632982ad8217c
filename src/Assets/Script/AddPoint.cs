using UnityEngine;

/// <summary>
/// Start reads point once for the label, so point must be set before the first frame; later changes
/// are not shown.
/// </summary>
public class AddPoint : MonoBehaviour {

	public int point;

	// Use this for initialization
	void Start () {
		// 親オブジェクトをセットする
		GameObject anchor = GameObject.Find("Anchor");
		// The parent is set before the scale, so the 30x30 scale applies in the Anchor's local
		// space.
		gameObject.transform.parent = anchor.transform;
		gameObject.transform.localScale = new Vector3(30.0f, 30.0f, 1.0f);
		UILabel label = gameObject.GetComponent<UILabel>();
		label.text = "+" + point;
	}

	// Update is called once per frame
	void Update () {
		if(GameMain.gameMode == Constants.GAME_MODE.INIT){
			point = 0;
		}
	}

	/// <summary>
	/// Private and never called here; it is reached only by being invoked by name.
	/// </summary>
	private void FinishedTween(){
		Destroy(gameObject);
	}
}
