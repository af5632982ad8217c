/*
 * Spawns an enemy shot under Anchor, 75 units left of its spawn point. It tweens the shot along
 * the line from there through the player's position until x = -500, where the tween's finish
 * callback destroys it. Each frame in GameScene, INIT destroys the shot, PAUSE stops the tween and
 * any other mode restarts it.
 */
using UnityEngine;

public class Enemy_Bullet : MonoBehaviour {
	
	public AudioClip bulletSE;
	public int power = 1;
	public float speed;
	public int angle;
	public float rad;
	public GameObject playerObj;
	
	// Use this for initialization
	void Start () {
		GameObject anchor = GameObject.Find("Anchor");
		gameObject.transform.parent = anchor.transform;
		
		gameObject.transform.localScale = new Vector3(
			Constants.ZAKO_IMG_SIZE_Y / 140 * 30.0f,
			Constants.ZAKO_IMG_SIZE_Y / 140 * 30.0f, 
			1.0f);
		
		gameObject.transform.localPosition = gameObject.transform.position;
		
		Vector3 pos = this.transform.localPosition;
		pos.x -= Constants.ZAKO_IMG_SIZE_Y / 140 * 75;
		this.transform.localPosition = pos;
		if(GameMain.sound){
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.PlayOneShot(bulletSE);
			audioSource.volume = 0.3f;
		}
		
		Vector3 from = transform.localPosition;
		// playerObj must be assigned before Start runs.
		Vector3 to = playerObj.transform.localPosition;
		
		float m = (from.y - to.y) / (from.x - to.x);
		
		// e.g. from (200, 100) and player (-300, -100): m = 0.4, endY = 100 - 0.4 * 700 = -180.
		float endY = from.y - m * (from.x + 500);
		
		// 進まなければならない移動菅
		float hankei = Mathf.Sqrt((from.x - to.x) * (from.x - to.x) + (from.y - to.y) * (from.y - to.y));
		
		// The duration comes from the distance to the player, not to x = -500: 538.5 / (3 * 60) ≈
		// 3 s for speed 3.
		float time = hankei / (speed * Constants.FPS);
	
		// 移動を登録
			TweenPosition ts = gameObject.AddComponent<TweenPosition>();
			ts.from = from;
			ts.to = new Vector3(-500, endY, from.z);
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
		if(GameMain.gameMode==Constants.GAME_MODE.INIT){
			Destroy(gameObject);
		}else if(GameMain.gameMode==Constants.GAME_MODE.PAUSE){
			TweenPosition ts = gameObject.GetComponent<TweenPosition>();
			if(ts.ignoreTimeScale == true){
			ts.ignoreTimeScale = false;
			ts.enabled = false;
			}
		}else{
			TweenPosition ts = gameObject.GetComponent<TweenPosition>();
			if(ts.ignoreTimeScale == false){
				ts.ignoreTimeScale = true;
			ts.enabled = true;
		}
		}
	}
		
	/**	画面外弾削除メソッド
	 */
	private void DestroyObject () {
		Destroy (this.gameObject);
	}
}
