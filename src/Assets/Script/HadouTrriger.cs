/*
 * Controls the player's hadou button. It counts down a cooldown from Player.GetHadouWaitTime,
 * shows the time as m:ss, and slides the button sprite down when ready. A click then spawns a
 * player HadouShot at the player's Y.
 */
using UnityEngine;

public class HadouTrriger : MonoBehaviour
{

	public GameObject spHadou;
	
	public UILabel lblHadouTime;
	//ハドウタイム
	float hadouTimer;
	//ハドウ発射可能フラグ
	bool hadouSw;

	public GameObject player;

	public GameObject hadouPrefab;

	int waitTime;

	void  Start ()
	{
		hadouSw = false;
	}

	void  Update ()
	{

		// A waitTime of 0 means not yet loaded, so the cooldown is read from Player on the first
		// frame.
		if (waitTime == 0) {
			// プレイヤー取得
			Player p = player.GetComponent<Player> ();
			waitTime = p.GetHadouWaitTime ();
			hadouTimer = waitTime;
			UpdateHadouTimer ();
		}
		
		if (GameMain.gameMode != Constants.GAME_MODE.BATTLE && GameMain.gameMode != Constants.GAME_MODE.BOSS_ENT) {
			return;
		}
	
		//ハドウ
		if (!hadouSw) {
			// Counts down only in BATTLE and BOSS_ENT; once ready it stops until the next click.
			hadouTimer -= Time.deltaTime;
			//発射可能になったら
			if (hadouTimer <= 0f) {
				hadouTimer = 0f;
				hadouSw = true;
				ChangeHadouSprite_On();
			}
			UpdateHadouTimer();
		}
	}

	// ハドウのタイマー表示更新
	private void UpdateHadouTimer()
	{
		// Shows whole seconds only, since the cast truncates; 75.8 shows 1:15.
		System.TimeSpan tsHadou = new System.TimeSpan ((int)hadouTimer * System.TimeSpan.TicksPerSecond);
		lblHadouTime.text = tsHadou.Minutes + ":" + tsHadou.Seconds.ToString ("D2");
	}

	private void ChangeHadouSprite_On()
	{
		DestroyTweenPosition (spHadou);

		TweenPosition tp = spHadou.AddComponent<TweenPosition>();
		tp.from = new Vector3(-39f, 28f, 0f);
		tp.to = new Vector3(-39f, -28f, 0f);
		tp.duration = 0.3f;
	}

	private void ChangeHadouSprite_Off()
	{
		DestroyTweenPosition (spHadou);

		TweenPosition tp = spHadou.AddComponent<TweenPosition>();
		tp.to = new Vector3(-39f, 28f, 0f);
		tp.from = new Vector3(-39f, -28f, 0f);
		tp.duration = 0.3f;
	}

	private void DestroyTweenPosition(GameObject obj){
		TweenPosition[] tps = obj.GetComponents<TweenPosition>();
		if(tps.Length > 0){
			for(int i=0; i<tps.Length; i++){
				Destroy (tps[i]);
			}
		}
	}



	void OnClick()
	{
		if (!hadouSw) {			
			return;
		}

		ChangeHadouSprite_Off ();

		hadouSw = false;
		hadouTimer = waitTime;

		Vector3 p = player.transform.localPosition;
		// X is 0 and z is -1; HadouShot keeps player shots at this X and follows only the player's
		// Y.
		Vector3 hadouPosition = new Vector3 (0, p.y, -1f);
		GameObject hadouObj = (GameObject)Instantiate (hadouPrefab, hadouPosition, Quaternion.identity);
		HadouShot hadouShot = hadouObj.GetComponent<HadouShot> ();
		Player playerObj = player.GetComponent<Player> ();
		hadouShot.power = (int)playerObj.GetKaryoku();
		hadouShot.rootObj = this.player;
		hadouShot.playerFlg = true;
	}
}
