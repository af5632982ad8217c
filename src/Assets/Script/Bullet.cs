/*
 * Spawns a player shot under Anchor, plays its sound and tweens it right to x = 500, where the
 * tween's finish callback destroys it. Each frame in GameScene, INIT destroys the shot, PAUSE
 * stops the tween and any other mode restarts it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public AudioClip bulletSE;
	public int power = 1;
	private float speed;
	
	// Use this for initialization
	void Start () {
		GameObject anchor = GameObject.Find("Anchor");
		gameObject.transform.parent = anchor.transform;

		gameObject.transform.localScale = new Vector3(
			Constants.PLAYER_IMG_SIXE_X / 260 * 45.0f,
			Constants.PLAYER_IMG_SIXE_X / 260 * 20.0f, 
			1.0f);
		
		// プレイヤーの速力を習得
		speed = Player.getBulletSpeed();
		
		gameObject.transform.localPosition = gameObject.transform.position;
		
		Vector3 pos = this.transform.localPosition;
		// With PLAYER_IMG_SIXE_X = 260 the ratio is 1, so the shot starts 130 units right of its
		// spawn point.
		pos.x +=Constants.PLAYER_IMG_SIXE_X / 260.0f*130;
		this.transform.localPosition = pos;
		if(GameMain.sound){
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.PlayOneShot(bulletSE);
			audioSource.volume = 0.3f;
		}
		
		Vector3 from = transform.localPosition;
		float kyori = 500 - from.x;
		// This keeps the shot moving at speed/3 units per frame at FPS; e.g. from.x = -190 and
		// speed 6 give 690 / 120 = 5.75 s.
		float time = kyori / (speed / 3.0f * Constants.FPS);

		// 移動を登録
		TweenPosition ts = gameObject.AddComponent<TweenPosition>();
		ts.from = from;
		ts.to = new Vector3(500, from.y, from.z);
		ts.duration = time;
		// 終了時に自動削除するためのメソッドを登録
		ts.eventReceiver = gameObject;
		// The tween calls this method by name, so the string must match DestroyObject.
		ts.callWhenFinished = "DestroyObject";

	}
	
	// Update is called once per frame
	void Update () {

		if(!Application.loadedLevelName.Equals("GameScene"))	return;
		// バトルが終わったときに
		if(GameMain.gameMode == Constants.GAME_MODE.INIT){
			Destroy(this.gameObject);
			
		}else if(GameMain.gameMode==Constants.GAME_MODE.PAUSE){
			TweenPosition ts = gameObject.GetComponent<TweenPosition>();
			if(ts.ignoreTimeScale == true){
				ts.ignoreTimeScale = false;
				ts.enabled = false;
			}
		}else{
			TweenPosition ts = gameObject.GetComponent<TweenPosition>();
			if(ts.ignoreTimeScale == false){
				ts.enabled = true;
				ts.ignoreTimeScale = true;
			}
		}
	}
	
	/**	画面外弾削除メソッド
	 */
	private void DestroyObject () {
		Destroy (this.gameObject);
	}
}
