/*
 * Forwards a touch release on this widget to the player during battle, converting the screen
 * position to world space, then sending MoveInput and ShotStart.
 */
using UnityEngine;

public class InputMove : MonoBehaviour {

	/*
	 * メンバ変数
	 */
	public GameObject playerObj;				// プレイヤー

	/*
	 * 入力通知関数
	 */
	void OnPress(bool isDown){
		if(GameMain.gameMode != Constants.GAME_MODE.BATTLE){
			return;
		}

		if(!isDown){
			Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);

			// 移動
			playerObj.SendMessage("MoveInput" , pos);

			// 射撃開始
			playerObj.SendMessage("ShotStart");
		}
	}
}
