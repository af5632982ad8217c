/*
 * Controls the player ship, driven each frame by the shared GameMain.gameMode. In INIT it loads
 * the selected ship's stats from owner_ship_info and resets health and animation. In START it
 * tweens the ship in once, and in BATTLE it moves the ship vertically toward the last point given
 * by MoveInput. ShotStart schedules repeating fire callbacks, one chain per shot count, and
 * CancelInvoke stops them on boss entry, clear or game over. Enemy bullets and HadouShot contacts
 * lower health, less while moving, and zero health switches the mode to GAMEOVER and runs a timed
 * sequence that ends in the menu scene.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	// コントローラー
	SqliteDatabase db = new SqliteDatabase();

	// パラメータ
	private int shipNo;
	private string shipNm;
	private string imgName;
	private float karyoku;
	private float tairyoku;
	private float sokuryoku;
	/// <summary>
	/// Static so that getBulletSpeed can return it without an instance. It holds the last value
	/// written by getStageInfo.
	/// </summary>
	private static float shasoku = 0;
	private int dansu;
	private float imgSizeX;
	private float imgSizeY;
	private int hadouWaitTime;

	// オブジェクト
	public UILabel hpLabel;
    public UISprite playerSprite;
	public GameObject bulletPrefab;
	public GameObject smokePrefab;
	public GameObject bombPrefab;
	public GameObject tettaiSprite;
	public GameObject pnlKakutokuCoin;
	public UILabel lblKakutokuCoin;
	public AudioSource bgm1;
	public AudioSource bgm2;
	public AudioSource gameOverSE;

	// 状態
	private float nowTairyoku;
	/// <summary>
	/// Set by ShotStart and cleared in INIT and BOSS_ENT, so the next ShotStart can schedule the
	/// fire timers again.
	/// </summary>
	private bool shotFlg;	// 射撃中
	/// <summary>
	/// Makes startMove run only on the first START frame.
	/// </summary>
	private bool startMoveFlag;

	// 移動関連
	public float moveAngle = -1f;
	public Vector3 touchPos;
	private Constants.PLAYER_DIR dir;	// 移動方向

	// 熱線受けた関連
	private int hadouDamageCnt;

	// ゲームオーバー判定
	public static bool selectGameOver;

	/*
	 *　Start() : 初回処理
	 */
	void Start () {
		// 耐久力設定
		nowTairyoku = tairyoku;

		// ステータス管理
		shotFlg = false;

		// 移動方向
		dir = Constants.PLAYER_DIR.STOP;

		// ゲームオーバー
		selectGameOver = false;

		// アニメーションオブジェクト削除
		DeleteAnimation();

		// アニメーション設定
		UISpriteAnimation ua = playerSprite.gameObject.AddComponent<UISpriteAnimation>();
		ua.framesPerSecond = 5;
		ua.namePrefix = imgName;

		// ラベル更新
		UpdateLabel();
	}

	/*
	 * Update() : 常時処理
	 */
	void Update () {
		//バトルシーン以外は処理しない
		if(!Application.loadedLevelName.Equals("GameScene")){
			return;
		}

		switch(GameMain.gameMode)
		{
			// Runs on every frame that the mode stays INIT, reloading ship stats and resetting
			// state each time.
			case Constants.GAME_MODE.INIT:
				// ステージ情報取得
				getStageInfo();
				
				// 耐久力設定
				nowTairyoku = tairyoku;
				
				// ステータス管理
				shotFlg = false;
				
				// 移動方向
				dir = Constants.PLAYER_DIR.STOP;
				
				// ゲームオーバー
				selectGameOver = false;
				
				// アニメーションオブジェクト削除
				DeleteAnimation();
				
				// アニメーション設定
				UISpriteAnimation ua = playerSprite.gameObject.AddComponent<UISpriteAnimation>();
				// The new sprite animation cycles frames named with the ship image prefix at 5
				// frames per second. DeleteAnimation removes older ones first.
				ua.framesPerSecond = 5;
				ua.namePrefix = imgName;
				
				// ラベル更新
				UpdateLabel();
				break;

			case Constants.GAME_MODE.START:
				// スタート時の移動
				if(!startMoveFlag){
					startMove ();
					startMoveFlag = true;
				}
				break;

			case Constants.GAME_MODE.BATTLE:
				// 移動角度がセットされているか
				if(moveAngle >= 0){
					// まずは移動方向を保存
					Constants.PLAYER_DIR oldDir = dir;
					
					float spd = 0;			// 移動スピード
					
					// 移動方向
					float r = Mathf.Atan2(this.transform.position.y - touchPos.y , this.transform.position.x - touchPos.x);
					
					// 角度へ変換
					int angle = (int)(r * Mathf.Rad2Deg);
					// Atan2 of the ship position minus the touch position gives the direction from
					// the touch to the ship. For example, ship at y 0 and touch at y 1 gives -90,
					// which shifts to 270, so the else branch moves the ship up.
					if(angle < 0){
						angle += 360;
					}
					
					// 移動角度セット
					moveAngle = angle;
					// An angle strictly between 0 and 180 means the touch is below the ship, so
					// the speed is negative. 0, 180 and above move the ship up.
					if(moveAngle > 0f && moveAngle < 180f){
						// 下へ移動
						spd = -Common.CalcSpeed_Player(sokuryoku);
						dir = Constants.PLAYER_DIR.DOWN;
					}else{
						// 上へ移動
						spd = Common.CalcSpeed_Player(sokuryoku);
						dir = Constants.PLAYER_DIR.UP;
					}
					
					// 移動方向が変更ならば移動しない
					if(dir != oldDir && oldDir != Constants.PLAYER_DIR.STOP){
						spd = 0;
						moveAngle = -1;
						dir = Constants.PLAYER_DIR.STOP;
					}
					
					// 現在位置取得
					Vector3 nowPos = transform.localPosition;
					
					// Within 3 degrees of horizontal no vertical move happens, so a touch almost
					// level with the ship leaves it still.
					if( (moveAngle > 3f && moveAngle < 177f) || (moveAngle > (180f + 3f) && moveAngle < (360f - 3f)) ){
						// 上下移動
						nowPos.y += spd;
					}
					
					// 上下限界値
					if(nowPos.y > ((320 - imgSizeY / 2) - 100)){
						// y stays between -320 plus half the image height and 320 minus half the
						// image height minus 100.
						nowPos.y = (320 - imgSizeY / 2) - 100;
					}else if(nowPos.y < -320 + imgSizeY / 2){
						nowPos.y = -320 + imgSizeY / 2;
					}
					// 移動反映
					transform.localPosition = nowPos;
				}
				break;

			case Constants.GAME_MODE.BOSS_ENT:
				// 射撃開始時間停止
				shotFlg = false;
				// CancelInvoke stops every pending Invoke on this component, including the
				// repeating fire timers. Clearing shotFlg lets a later ShotStart restart them.
				CancelInvoke();
				break;

			case Constants.GAME_MODE.PAUSE:
				break;

			case Constants.GAME_MODE.CLEAR:
				// 射撃停止
				CancelInvoke();
				break;

			case Constants.GAME_MODE.GAMEOVER:
				// selectGameOver is a public static flag. When it is set, the shorter sequence
				// without explosions runs, and the flag is cleared so the sequence starts only
				// once.
				if(selectGameOver == true){
					CancelInvoke();
					// リトライゲームオーバー
					StartGameOver_Select();
                    selectGameOver = false;
				}
				break;
		}
	}

	/*
	 * アニメーションオブジェクト削除
	 */
	private void DeleteAnimation(){
        // Removes sprite animations on this object and its children before a new one is added, so
        // repeated INIT frames do not stack them.
        UISpriteAnimation[] animeList = gameObject.GetComponentsInChildren<UISpriteAnimation>();
		for(int i=0; i<animeList.Length; i++){
			Destroy(animeList[i]);
		}
	}

	/*
	 * スタート時の移動
	 */
	private void startMove(){
		// Tweenアニメインスタンス作成
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		// Tweens x from the start position to the fixed battle position, and
		// destroyAllTweenPosition removes the tween when it finishes.
		tp.from.Set(Constants.playerStartPosX , 0 , 0);
		tp.to.Set(Constants.playerConstPosX , 0 , 0);
		tp.duration = Constants.startMoveTime;
		tp.ignoreTimeScale = false;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "destroyAllTweenPosition";
	}
	
	/*
	 * 全TweenPosition削除
	 */
	void destroyAllTweenPosition(){
        TweenPosition[] tpList = GetComponents<TweenPosition>();
		for(int i=0; i<tpList.Length; i++){
			Destroy(tpList[i]);
            tpList[i] = null;
		}
	}
	
	/*
	 * 移動入力
	 */
	void MoveInput(Vector3 tPos){
		// z is zeroed and the angle is computed at once, so moveAngle becomes >= 0 and Update
		// starts moving on the next BATTLE frame.
		touchPos = new Vector3(tPos.x , tPos.y , 0);

		// 移動方向
		float r = Mathf.Atan2(this.transform.position.y - touchPos.y , this.transform.position.x - touchPos.x);

		// 角度へ変換
		int angle = (int)(r * Mathf.Rad2Deg);
		if(angle < 0){
			angle += 360;
		}

		// 移動角度セット
		moveAngle = angle;	

		// 入力中は前回の移動方向捨てる
		dir = Constants.PLAYER_DIR.STOP;
	}

	/*
	 * 弾発射
	 */
	void FireBullet(){

		// 自機位置取得
		Vector3 pos = gameObject.transform.localPosition;
		// A smoke puff spawns at the ship, and FireBullet2 spawns the first bullet 0.2 s later.
		Vector3 smokePos = new Vector3(pos.x , pos.y , pos.z);

		// 発射端から煙
		Instantiate(smokePrefab , smokePos , Quaternion.identity);
        
		// 1発目
		Invoke("FireBullet2" , 0.2f);
	}
	
	/*
	 * 弾発射2（弾生成）
	 */
	void FireBullet2(){
		// 弾生成
		GameObject obj = (GameObject)Instantiate(bulletPrefab , GetBulletPos(1) , Quaternion.identity);
		Bullet bullet = obj.GetComponent<Bullet>();
		// Bullet power is computed from attack and shot speed on every shot.
		bullet.power = Common.CalcBulletPower(karyoku , shasoku);
	}

	/*
	 * 弾発射2-1（弾生成）２発目
	 */
	void FireBullet2_1(){
		// Uses the same 0.2 s delay as FireBullet. The repeating timers share start and interval,
		// so the second bullet spawns together with the first.
		Invoke("FireBullet2_2" , 0.2f);
	}

	/*
	 * 弾発射2_2（弾生成）
	 */
	void FireBullet2_2(){
		// 弾生成
		GameObject obj2 = (GameObject)Instantiate(bulletPrefab , GetBulletPos(2) , Quaternion.identity);
		Bullet bullet2 = obj2.GetComponent<Bullet>();
		bullet2.power = Common.CalcBulletPower(karyoku , shasoku);
	}

	/*
	 * 弾発射3-1（弾生成）３発目
	 */
	void FireBullet3_1(){
		Invoke("FireBullet3_2" , 0.2f);
	}

	/*
	 * 弾発射3_2（弾生成）
	 */
	void FireBullet3_2(){
		// 弾生成
		GameObject obj3 = (GameObject)Instantiate(bulletPrefab , GetBulletPos(3) , Quaternion.identity);
		Bullet bullet3 = obj3.GetComponent<Bullet>();
		bullet3.power = Common.CalcBulletPower(karyoku , shasoku);
	}

	/*
	 * 弾を撃つ位置取得
	 */
	private Vector3 GetBulletPos(int bulletNo){
		Vector3 pos = gameObject.transform.localPosition;

		// Bullet offsets depend on the shot count, and with 3 shots the middle bullet fires from
		// the ship position. Any other count or bullet number falls back to the ship position.
		if(dansu == 1){
			// 1発なら常に1発目を返す
			if(bulletNo == 1){
            	return new Vector3(pos.x , pos.y , pos.z);
			}
		}else if(dansu == 2){
			if(bulletNo == 1){
            	return new Vector3(pos.x , pos.y + Constants.PLAYER_BULLET_2_1_Y , pos.z);
			} else if(bulletNo == 2){
            	return new Vector3(pos.x , pos.y + Constants.PLAYER_BULLET_2_2_Y , pos.z);
			}
		}else if(dansu == 3){
			if(bulletNo == 1){
            	return new Vector3(pos.x , pos.y + Constants.PLAYER_BULLET_3_1_Y , pos.z);
			} else if(bulletNo == 2){
            	return new Vector3(pos.x , pos.y , pos.z);
			} else if(bulletNo == 3){
            	return new Vector3(pos.x , pos.y + Constants.PLAYER_BULLET_3_3_Y , pos.z);
			}
		}
		return pos;
	}

	/*
	 * TweenPosition : 移動完了
	 */
	void FinishedMove(){
			// 移動完了したら移動量と移動角度クリア
			touchPos = Vector3.zero;
			moveAngle = -1;
	}

	/*
	 * 射撃開始
	 */
	void ShotStart(){
		// 射撃中なら処理しない
		if(shotFlg == true){
			return;
		}

		// 射撃間隔
		if(dansu >= 1){
			// Each enabled chain first fires after 0.1 s and then repeats at an interval derived
			// from shot speed. All chains share that interval, so their bullets stay in step.
			InvokeRepeating("FireBullet" , 0.1f , Common.CalcBulletRepeatTime(shasoku));
		}
		if(dansu >= 2){
			InvokeRepeating("FireBullet2_1" , 0.1f , Common.CalcBulletRepeatTime(shasoku));
		}
		if(dansu >= 3){
			InvokeRepeating("FireBullet3_1" , 0.1f , Common.CalcBulletRepeatTime(shasoku));
		}
		shotFlg = true;
	}

	/*
	 * 衝突通知
	 */
	void OnTriggerEnter(Collider other){

		// バトル中以外は判定しない
		if(GameMain.gameMode != Constants.GAME_MODE.BATTLE){
			return;
		}

		// 相手のタグで処理を分岐
        if(other.tag == Constants.TAG_ENEMY_BULLET)
		{
			// 爆弾生成
			GameObject obj = (GameObject)GameObject.Instantiate(bombPrefab , other.transform.position , Quaternion.identity);
			if(GameMain.sound){
				AudioSource audioS = obj.GetComponent<AudioSource>();
				audioS.enabled = true;
			}

			// ぶつけた弾取得
			Enemy_Bullet bullet = other.gameObject.GetComponent<Enemy_Bullet>();

			// ダメージ計算
			int damage = bullet.power;
			// Moving reduces damage by FloorToInt(speed * 0.2), but never below 1. For example,
			// power 10 and speed 25 gives 10 - 5 = 5.
			if(moveAngle >= 0){
				// 移動入力がある場合、ダメージ減少分発生
				damage -= Mathf.FloorToInt(sokuryoku * 0.2f);
				if(damage <= 0){
					damage = 1;
				}
			}

			// 自機の被弾ダメージ算出
			nowTairyoku = nowTairyoku - damage;

			// HP0以下
			if(nowTairyoku <= 0){
				nowTairyoku = 0;
				if(GameMain.gameMode == Constants.GAME_MODE.BATTLE){
					// CancelInvoke must run before StartGameOver, because calling it afterwards
					// would also cancel the game-over Invokes.
					CancelInvoke();
					GameMain.gameMode = Constants.GAME_MODE.GAMEOVER;
					StartGameOver();
				}
			}

			// 弾消す
			Destroy(other.gameObject);

			// ステータス更新
			UpdateLabel();
		}	
	}

	/// <summary>
	/// Called on each physics step while the ship touches a HadouShot. Damage lands only on every
	/// tenth call, so the hit rate follows the physics timestep.
	/// </summary>
	void OnTriggerStay(Collider other) {
		
		// 接触通知（熱線）
		if(other.gameObject.tag == Constants.TAG_ENEMY_HADOU){
			// ダメージ判定
			if(GameMain.gameMode == Constants.GAME_MODE.BATTLE){
				// ダメージ判定カウント
				hadouDamageCnt++;
				if(hadouDamageCnt >= 10){
					// 10になったら０に戻す
					hadouDamageCnt = 0;

					// 爆弾生成
					GameObject obj = (GameObject)GameObject.Instantiate(bombPrefab , other.transform.position , Quaternion.identity);
					if(GameMain.sound){
						AudioSource audioS = obj.GetComponent<AudioSource>();
						audioS.enabled = true;
					}
					// ぶつけた弾取得
					HadouShot hadou = other.gameObject.GetComponent<HadouShot>();

					// ダメージ計算
					int damage = hadou.power;
					if(moveAngle >= 0){
						// 移動入力がある場合、ダメージ減少分発生
						damage -= Mathf.FloorToInt(sokuryoku * 0.2f);
						if(damage <= 0){
							damage = 1;
						}
					}

					// 自機の被弾ダメージ算出
					nowTairyoku = nowTairyoku - damage;

					// HP0以下
					if(nowTairyoku <= 0){
						nowTairyoku = 0;
						if(GameMain.gameMode == Constants.GAME_MODE.BATTLE){
							CancelInvoke();
							GameMain.gameMode = Constants.GAME_MODE.GAMEOVER;
							StartGameOver();
						}
					}

					// ステータス更新
					UpdateLabel();
				}
			}
		}

	}

	/*
	 * ステータス更新
	 */
	private void UpdateLabel(){
		// HPラベル更新
		hpLabel.text = nowTairyoku + " / " + tairyoku;
	}

	/*
	 * ゲームオーバー
	 */
	private void StartGameOver(){
		// 爆発生成1
		Invoke("CreateGameOverBomb1" , 0.1f);

		// 爆発生成2
		Invoke("CreateGameOverBomb2" , 0.5f);

		// 爆発生成3
		Invoke("CreateGameOverBomb3" , 1.0f);

		// 自機移動
		Invoke("GameOverMove" , 2.5f);

		// ゲームオーバー画像
		Invoke("ShowGameOverImage" , 4f);

		// シーン遷移
		Invoke("ChangeSceneMenu" , 10);
	}
	/// <summary>
	/// The shorter game-over path has no explosions: the move starts at 0.5 s, the image at 2 s and
	/// the menu at 8 s. StartGameOver uses 2.5, 4 and 10 s.
	/// </summary>
	private void StartGameOver_Select(){
		// 移動
		Invoke("GameOverMove" , 0.5f);

		// ゲームオーバー画像
		Invoke("ShowGameOverImage" , 2f);

		// シーン遷移
		Invoke("ChangeSceneMenu" , 8);
	}
	
	/*
	 * ゲームオーバー時の爆発生成１
	 */
	void CreateGameOverBomb1(){
		// 自機位置取得＆爆弾生成
		Vector3 pos = gameObject.transform.position;
		// Only this first explosion leaves its audio off. The other two enable it when sound is
		// on.
		pos.x = pos.x + 0.1f;
		pos.y = pos.y - 0.1f;
		GameObject.Instantiate(bombPrefab , pos , Quaternion.identity);
	}
	
	/*
	 * ゲームオーバー時の爆発生成２
	 */
	void CreateGameOverBomb2(){
		// 自機位置取得＆爆弾生成
		Vector3 pos = gameObject.transform.position;
		pos.x = pos.x + 0.1f;
		pos.y = pos.y + 0.2f;
		GameObject obj = (GameObject)GameObject.Instantiate(bombPrefab , pos , Quaternion.identity);
		if(GameMain.sound){
			AudioSource audioS = obj.GetComponent<AudioSource>();
			audioS.enabled = true;
		}
	}

	/*
	 * ゲームオーバー時の爆発生成３
	 */
	void CreateGameOverBomb3(){
		// 自機位置取得＆爆弾生成
		Vector3 pos = gameObject.transform.position;
		pos.x = pos.x - 0.3f;
		pos.y = pos.y - 0.1f;
		GameObject obj = (GameObject)GameObject.Instantiate(bombPrefab , pos , Quaternion.identity);
		if(GameMain.sound){
			AudioSource audioS = obj.GetComponent<AudioSource>();
			audioS.enabled = true;
		}
	}

	/*
	 * ゲームオーバー時の自機移動
	 */
	void GameOverMove(){
		// 自機位置取得
		Vector3 pos = gameObject.transform.localPosition;
		
		// Tweenアニメインスタンス作成
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.from.Set(pos.x , pos.y , pos.z);
		// Tweens x back to the start position over 1 s, keeping y and z.
		tp.to.Set(Constants.playerStartPosX , pos.y , pos.z);
		tp.duration = 1f;
		tp.ignoreTimeScale = false;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "destroyAllTweenPosition";

		if(GameMain.sound){
			bgm1.Stop();
			bgm2.Stop();
			gameOverSE.Play();
		}
	}

	/*
	 * ゲームオーバー時の画像表示
	 */
	void ShowGameOverImage(){
		tettaiSprite.SetActive(true);
		Animation anime = tettaiSprite.GetComponent<Animation>();
		anime.Play();
		// Points are zeroed before display, so this coin label shows 0.
		GameMain.point = 0;

		pnlKakutokuCoin.SetActive(true);
		lblKakutokuCoin.text = GameMain.point.ToString();
	}
	
	/*
	 * シーン遷移（メニュー）
	 */
	void ChangeSceneMenu(){
		Application.LoadLevel("MenuScene");
	}

	/*
	 * 弾の速さ取得
	 */
	public static float getBulletSpeed(){
		return shasoku;
	}

	/**
	 * 自機の火力取得
	 */
	public float GetKaryoku(){
		return karyoku;
	}

	/*
	 * 熱線発射第１待機時間取得
	 */
	public int GetHadouWaitTime(){
		return hadouWaitTime;
	}
	
	/*
	 * ステージ情報取得
	 */
	private void getStageInfo(){
		db.Open(Constants.dbFilePath);
		// SaveData.shipNo selects the row. If no row matches, every stat keeps its previous value.
		string sql = " select * from owner_ship_info where shipNo = " + SaveData.shipNo + ";";
		DataTable dt = db.ExecuteQuery(sql);
		if(dt.Rows.Count > 0){
			shipNo = int.Parse(dt[0]["shipNo"].ToString());
			shipNm = dt[0]["shipNm"].ToString();
			// The b- prefixed name becomes the frame-name prefix for the animation added in INIT.
			imgName = "b-" + dt[0]["imgNm"].ToString();
			karyoku = int.Parse(dt[0]["attack"].ToString());
			tairyoku = int.Parse(dt[0]["hp"].ToString());
			sokuryoku = int.Parse(dt[0]["speed"].ToString());
			// Writes the static shot speed that getBulletSpeed returns.
			shasoku = int.Parse(dt[0]["shotSpeed"].ToString());
			dansu = int.Parse(dt[0]["shotNum"].ToString());
			hadouWaitTime = int.Parse(dt[0]["hadouWaitTime"].ToString());
			imgSizeX = int.Parse(dt[0]["imageSizeX"].ToString());
			imgSizeY = int.Parse(dt[0]["imageSizeY"].ToString());
		}
		db.Close();
	}
}
