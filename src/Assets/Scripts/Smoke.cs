/*
 * Reparents each spawned smoke under the object named Anchor, sets a fixed scale, reuses its world
 * position as its local position, then shifts x by 130.
 */
using UnityEngine;

public class Smoke : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// ゲーム範囲のアンカーオブジェクト取得
		GameObject Anchor = GameObject.Find("Anchor");
		
		// スケール変更
		gameObject.transform.parent = Anchor.transform;
		gameObject.transform.localScale = new Vector3(45,20,1);
		
		// 座標変更
		gameObject.transform.localPosition = gameObject.transform.position;
		Vector3 pos = transform.localPosition;
		pos.x = pos.x + 130;
		transform.localPosition = pos;
	}
}
