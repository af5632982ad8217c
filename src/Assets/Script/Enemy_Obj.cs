/*
 * Drives one enemy in the game scene. It attaches itself under the "Anchor" object and tweens in
 * from a start X. In battle it wanders in random directions, fires aimed bullets and, when
 * getDatenFlg is set, hadou shots. It takes damage from player bullets and player hadou, and when
 * its value reaches zero it runs a death sequence that updates the static Enemy and GameMain
 * tallies. Each frame's behaviour comes from a nested switch on the static GameMain.gameMode and
 * this enemy's own mode. Timed work is scheduled with Invoke and InvokeRepeating by method name,
 * so renaming those methods silently stops them.
 */
using UnityEngine;

public class Enemy_Obj : MonoBehaviour
{
	public UILabel hpLabel;
	public UISprite charaSprite;
	public GameObject bossEntSprite;

	public GameObject playerObj;

	public GameObject bulletPrefab;

	public GameObject bombPrefab;

	public GameObject pointPrefab;

	public GameObject hadouPrefab;

	public Enemy_Data data;

	/// <summary>
	/// Current remaining value, seeded from data.getTairyoku() in CreateEnemy, lowered by hits and
	/// clamped at zero.
	/// </summary>
	int nowTairyoku;

	/// <summary>
	/// Enemy phase: START ignores all damage, BATTLE moves and fires, DEAD does neither;
	/// FinishedStartMode sets BATTLE and a lethal hit sets DEAD.
	/// </summary>
	private Constants.ENEMY_MODE mode;

	/// <summary>
	/// Makes Update's two startMove calls add the entry tween at most once per enemy.
	/// </summary>
	bool startMoveFlag;

	/// <summary>
	/// Heading in whole degrees 0–359, chosen by ChangeMove and read every frame by Move.
	/// </summary>
	float moveAngle;

	/// <summary>
	/// Counts OnTriggerStay calls while overlapping a player hadou; damage lands on every tenth.
	/// </summary>
	int hadouDamageCnt;

	/// <summary>
	/// Seconds until the next enemy hadou; it starts at 0, so the first shot fires on the first
	/// battle frame.
	/// </summary>
	float hadouTimer;

	void Start()
	{
		GameObject anchorObj = GameObject.Find ("Anchor");
		// Parenting to the anchor puts localPosition in the space that Move's 0–480 bounds use;
		// the scale is reset because reparenting keeps world scale.
		gameObject.transform.parent = anchorObj.transform;
		gameObject.transform.localScale = new Vector3 (1, 1, 1);

		// Boss data is not initialised here, and neither is a missing data object.
		if(data != null && !data.getBossFlg ()){
			CreateEnemy ();
		}

		playerObj = GameObject.Find ("Player");
	}

	void Update()
	{

		if(!Application.loadedLevelName.Equals("GameScene")){
			return;
		}

		switch (GameMain.gameMode) {
			case Constants.GAME_MODE.INIT:
				break;
			// While the whole game is in START, the entry tween is added once.
			case Constants.GAME_MODE.START:
				if (!startMoveFlag) {
					startMove ();
					startMoveFlag = true;
				}
				break;
			case Constants.GAME_MODE.BATTLE:
			switch (mode) {
			case Constants.ENEMY_MODE.START:
				if (!startMoveFlag) {
					startMove ();
					startMoveFlag = true;
				}
				break;
			case Constants.ENEMY_MODE.BATTLE:
				Move();
				// Only the FireBullet1 check guards all four repeats, so they are scheduled
				// together; with getShotNum() 3, FireBullet1–3 start after 0.1 s and repeat at the
				// interval from CalcBulletRepeatTime_Enemy.
				if (!IsInvoking ("FireBullet1")) {
					if (data.getShotNum () >= 1) {
						InvokeRepeating ("FireBullet1", 0.1f, Common.CalcBulletRepeatTime_Enemy (data.getShotKankaku ()));
					}
					if (data.getShotNum () >= 2) {
						InvokeRepeating ("FireBullet2", 0.1f, Common.CalcBulletRepeatTime_Enemy (data.getShotKankaku ()));
					}
					if (data.getShotNum () >= 3) {
						InvokeRepeating ("FireBullet3", 0.1f, Common.CalcBulletRepeatTime_Enemy (data.getShotKankaku ()));
					}
					if (data.getShotNum () >= 4) {
						InvokeRepeating ("FireBullet4", 0.1f, Common.CalcBulletRepeatTime_Enemy (data.getShotKankaku ()));
					}
				}

				// ChangeMove reschedules itself, so this starts the chain once, or again after a
				// CancelInvoke.
				if (!IsInvoking ("ChangeMove")) {
					Invoke ("ChangeMove", 0.2f);
				}

				if(data.getDatenFlg()){
					hadouTimer -= Time.deltaTime;
					if(hadouTimer <= 0){
						hadouTimer = data.getHadouWaitTime ();
						Vector3 p = transform.localPosition;
						// The hadou X is -(480 - p.x); for example, p.x 400 gives -80.
						// HadouShot.Update recomputes the same X from rootObj every frame.
						Vector3 hadouPosition = new Vector3 (- (480f - p.x), p.y, -1f);
						GameObject hadouObj = (GameObject)Instantiate (hadouPrefab, hadouPosition, Quaternion.identity);
						HadouShot hadouShot = hadouObj.GetComponent<HadouShot> ();
						hadouShot.power = data.getKaryoku ();
						hadouShot.rootObj = this.gameObject;
						hadouShot.playerFlg = false;
					}
				}

				break;
				case Constants.ENEMY_MODE.DEAD:
					break;
			default:
				break;
			}
			break;
			case Constants.GAME_MODE.BOSS_ENT:
				break;
			case Constants.GAME_MODE.PAUSE:
				break;
			case Constants.GAME_MODE.CLEAR:
				break;
			case Constants.GAME_MODE.GAMEOVER:
				// CancelInvoke with no argument stops every pending call on this component,
				// including firing and ChangeMove.
				CancelInvoke ();
				break;
			default:
				break;
		}
	}

	public void CreateEnemy()
	{
		nowTairyoku = data.getTairyoku();

		// 初期設定
		mode = Constants.ENEMY_MODE.START;

		// A 0.1 s alpha tween that keeps full opacity; FadeoutEnemyObject later adds one that
		// fades to 0.01.
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		alpha.from = 1f;
		alpha.to = 1.01f;
		alpha.duration = 0.1f;
		alpha.ignoreTimeScale = false;

		// 画像
		UISpriteAnimation anim = charaSprite.gameObject.GetComponent<UISpriteAnimation>();
		// Animates at 5 frames per second through the sprites whose names start with getImgName().
		anim.framesPerSecond = 5;
		anim.namePrefix = data.getImgName();

		// HPを表示
		UpdateLabel();

		// In HOWTO nothing moves yet; Update's START case adds the entry tween later.
		if(GameMain.gameMode != Constants.GAME_MODE.HOWTO){
			if(!data.getBossFlg()){
				startMove ();
			} else{
				StartBossEnt ();
			}
		}
	}

	private void startMove(){

		// Tweens X from enemyStartPosX to enemyConstPosX at the data's start Y. When it finishes,
		// the tween calls FinishedStartMode by name, which switches to BATTLE.
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.from.Set(Constants.enemyStartPosX,data.getStartY(),0);
		tp.to.Set(Constants.enemyConstPosX, data.getStartY(),0);
		tp.duration = Constants.startMoveTime;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "FinishedStartMode";
		tp.ignoreTimeScale = false;
	}

	private void FinishedStartMode()
	{
		mode = Constants.ENEMY_MODE.BATTLE;

		// Removes every TweenPosition on this object, leaving localPosition to Move.
		destroyAllTweenPosition ();
	}

	private void destroyAllTweenPosition(){
		TweenPosition[] tp = GetComponents<TweenPosition> ();
		for(int i=0; i<tp.Length; i++){
			Destroy (tp [i]);
			tp [i] = null;
		}
	}

	private void FireBullet(int bulNo){
		// Aims at the player's current position. Atan2 gives radians in (-π, π], which become
		// truncated whole degrees shifted into 0–359; a player straight below gives -90, stored as
		// 270.
		float angle = Mathf.Atan2 (playerObj.transform.position.y - transform.position.y , playerObj.transform.position.x - transform.position.x);
		int angleDegree = (int)(angle * Mathf.Rad2Deg );
		if (angleDegree < 0) {
			angleDegree += 360;
		}
		// Each barrel's spawn point comes from GetBulletPos.
		GameObject obj = (GameObject)Instantiate (bulletPrefab, GetBulletPos(bulNo), Quaternion.identity);
		Enemy_Bullet bullet = obj.GetComponent<Enemy_Bullet> ();
		bullet.speed = data.getShasoku ();
		bullet.angle = angleDegree;
		// Bullet power is derived from both the fire value and the bullet speed.
		bullet.power = Common.CalcBulletPower(data.getKaryoku(),data.getShasoku());
		bullet.playerObj = this.playerObj;
	}

	private void FireBullet1(){
		FireBullet (1);
	}

	private void FireBullet2(){
		FireBullet (2);
	}

	private void FireBullet3(){
		FireBullet (3);
	}

	private void FireBullet4(){
		FireBullet (4);
	}

	/// <summary>
	/// Picks a Y offset from the pair (shot count, barrel number). A single barrel and the middle
	/// of three fire from the centre, and every other listed pair adds its own Constants offset. X
	/// and Z stay unchanged. A pair that is not listed, such as barrel 4 with three shots, returns
	/// the plain position.
	/// </summary>
	private Vector3 GetBulletPos(int bulletNo){
		Vector3 pos = gameObject.transform.localPosition;
		if(data.getShotNum() == 1 && bulletNo == 1){
			return new Vector3 (pos.x

				, pos.y ,
				pos.z);
		}
		if(data.getShotNum() == 2 && bulletNo == 1){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_2_1_Y,
				pos.z);
		}
		if(data.getShotNum() == 2 && bulletNo == 2){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_2_2_Y,
				pos.z);
		}
		if(data.getShotNum() == 3 && bulletNo == 1){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_3_1_Y,
				pos.z);
		}
		if(data.getShotNum() == 3 && bulletNo == 2){
			return new Vector3 (pos.x

				, pos.y ,
				pos.z);
		}
		if(data.getShotNum() == 3 && bulletNo == 3){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_3_3_Y,
				pos.z);
		}
		if(data.getShotNum() == 4 && bulletNo == 1){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_4_1_Y,
				pos.z);
		}
		if(data.getShotNum() == 4 && bulletNo == 2){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_4_2_Y,
				pos.z);
		}
		if(data.getShotNum() == 4 && bulletNo == 3){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_4_3_Y,
				pos.z);
		}
		if(data.getShotNum() == 4 && bulletNo == 4){
			return new Vector3 (pos.x

				, pos.y + Constants.ENEMY_BULLET_4_4_Y,
				pos.z);
		}
		return pos;
	}

	private void ChangeMove(){
		// Cancels any pending ChangeMove so only one chain runs. It then picks a heading from
		// 0–359 and waits 1–3 whole seconds, since int Random.Range excludes the max.
		CancelInvoke ("ChangeMove");
		
		int wait = Random.Range (1, 4);
		moveAngle = Random.Range (0, 360);

		Invoke ("ChangeMove",wait);
	}

	private void Move()
	{
		Vector3 p = transform.localPosition;
		float moveX, moveY;
		// Step length per frame, from Common.CalcSpeed.
		float distance = Common.CalcSpeed (data.getSokuryoku ());

		// Converts degrees to radians; moveAngle 90 gives moveX 0 and moveY equal to distance, so
		// the enemy moves straight up.
		moveX = Mathf.Cos (moveAngle * Mathf.PI / 180f) * distance;
		moveY = Mathf.Sin (moveAngle * Mathf.PI / 180f) * distance;

		p.x += moveX;
		p.y += moveY;

		float chara_w, chara_h;
		if (data.getBossFlg ()) {
			chara_w = Constants.BOSS_IMG_SIZE_X;
			chara_h = Constants.BOSS_IMG_SIZE_Y;
		} else {
			chara_w = Constants.ZAKO_IMG_SIZE_X;
			chara_h = Constants.ZAKO_IMG_SIZE_Y;
		}

		// Keeps the sprite inside 0–480 on X by half its width; a 100-wide sprite at x 20 is
		// pushed to 50.
		if (p.x - chara_w / 2 < 0f) {
			p.x = chara_w / 2;
		}
		if (p.x + chara_w / 2 > 480f) {
			p.x = 480f - chara_w / 2;
		}

		// Y is held between -400 and 220 by the same half-height rule, since -320 + h/2 - 80
		// equals -400 + h/2. Both Y clamps also reset z to 0.
		if (p.y - chara_h / 2 < -400f) {
			p.y = -320f + chara_h / 2 - 80f;
			p.z = 0f;
		} 
		if (p.y + chara_h / 2 > 220f) {
			p.y = 220f - chara_h / 2 ;
			p.z = 0f;
		}

		transform.localPosition = p;
	}

	private void StartBossEnt()
	{
		// Boss entrance timeline: banner at 0.5 s (hidden 1 s later), entry tween at 1.5 s, and
		// the global mode set to BATTLE at 3 s.
		Invoke ("ShowBossEntImage", 0.5f);
		Invoke ("startMove", 1.5f);
		Invoke ("ChangeGameModeButtle", 3f);
	}

	private void ShowBossEntImage()
	{
		bossEntSprite.SetActive (true);
		Animation anim = bossEntSprite.GetComponent<Animation> ();

		anim.Play ();

		Invoke ("HideBossEntImage", 1f);
	}

	private void HideBossEntImage()
	{
		bossEntSprite.SetActive (false);
	}

	private void ChangeGameModeButtle()
	{
		GameMain.gameMode = Constants.GAME_MODE.BATTLE;
	}

	void OnTriggerEnter(Collider other){

		// A player bullet counts only while alive and after the entry tween. Its power is
		// subtracted, the bullet is destroyed, and a red-to-white flash is added, which
		// ColorChange removes after 0.5 s.
		if(other.tag == Constants.TAG_PLAYER_BULLET && nowTairyoku > 0 && mode != Constants.ENEMY_MODE.START){

			// 爆発エフェクト
			GameObject explosiveObj = (GameObject)Instantiate (bombPrefab,other.transform.position, Quaternion.identity);
			if(GameMain.sound){
				explosiveObj.GetComponent<AudioSource>().enabled = true;
			}

			// GetComponentInChildren returns the first UISprite found on this object or its
			// children.
			UISprite ts = gameObject.GetComponentInChildren<UISprite> ();
			TweenColor tc = ts.gameObject.AddComponent<TweenColor> ();
			tc.from = Color.red;
			tc.to = Color.white;
			tc.duration = 0.5f;
			Invoke ("ColorChange", 0.5f);

			Bullet objBullet = other.gameObject.GetComponent<Bullet>();
			int power = objBullet.power;

			nowTairyoku -= power;

			// A lethal hit clamps to 0 and sets DEAD, so the nowTairyoku > 0 guard blocks a second
			// StartDead. CancelInvoke also drops the ColorChange scheduled above.
			if(nowTairyoku <= 0){
				nowTairyoku=0;

				mode = Constants.ENEMY_MODE.DEAD;
				CancelInvoke();
				StartDead();
			}

			Destroy(other.gameObject);

			UpdateLabel();
		}
	}

	private void ColorChange(){
		UISprite ts = gameObject.GetComponentInChildren<UISprite> ();
		// Removes all flash tweens at once and forces white, so hits that overlap within 0.5 s
		// leave no tween behind.
		TweenColor[] tcs = ts.GetComponents<TweenColor> ();
		foreach (TweenColor tc in tcs) {
			Destroy (tc);
		}
		ts.color = Color.white;
	}

	void OnTriggerStay(Collider other){

		if(other.gameObject.tag == Constants.TAG_PLAYER_HADOU && nowTairyoku > 0 && mode != Constants.ENEMY_MODE.START){

			// Counted per physics step while inside a player hadou; with power 5, 30 steps deal
			// 15.
			hadouDamageCnt++;
			if(hadouDamageCnt >= 10){
				hadouDamageCnt = 0;

				// 爆発エフェクト
				GameObject explosiveObj = (GameObject)Instantiate (bombPrefab,other.transform.position, Quaternion.identity);
				if(GameMain.sound){
					explosiveObj.GetComponent<AudioSource>().enabled = true;
				}

				UISprite ts = gameObject.GetComponentInChildren<UISprite> ();
				TweenColor tc = ts.gameObject.AddComponent<TweenColor> ();
				tc.from = Color.red;
				tc.to = Color.white;
				tc.duration = 0.5f;
				Invoke ("ColorChange", 0.5f);

				HadouShot hadouObj = other.gameObject.GetComponent<HadouShot>();
				int power = hadouObj.power;

				nowTairyoku -= power;
			} 

			// Checked on every stay step, not only damage steps; the outer guard still limits
			// StartDead to one call.
			if(nowTairyoku <= 0){
				nowTairyoku=0;

				mode = Constants.ENEMY_MODE.DEAD;
				CancelInvoke();
				StartDead();
			}

			UpdateLabel();
		}
	}


	private	void StartDead()
	{
		// Records the kill in Enemy's static counters. The total always rises, and this enemy
		// number enters toubatsuType once, which GameMain.UpdateEnemyInfo later saves.
		Enemy.toubatsuSu++;
		if(!Enemy.toubatsuType.ContainsKey (data.getEnemyNo ())){
			Enemy.toubatsuType.Add(data.getEnemyNo (),1);
		}
		Enemy.updLabelFlg = true;

		// Adds to the session points and raises addPointFlg, so GameMain refreshes its label on
		// its next BATTLE frame.
		GameMain.point += data.getPoint();
		GameMain.addPointFlg = true;

		GameObject obj = (GameObject)Instantiate (pointPrefab);
		AddPoint ap = obj.GetComponent<AddPoint> ();
		ap.point = data.getPoint ();

		// Fade and one explosion follow after 0.1 s, and the object is destroyed after 4 s. These
		// are scheduled after the caller's CancelInvoke, so they still run.
		Invoke ("FadeoutEnemyObject", 0.1f);
		Invoke ("CreateGameOverBomb1", 0.1f);
		Invoke ("DestroyObject", 4f);

		// Runs after the counters change, so the clear check includes this kill.
		Enemy.CheckClear ();
	}

	private void CreateGameOverBomb1(){
		// The offsets are in world units, applied to world position.
		Vector3 pos = gameObject.transform.position;
		pos.x += 0.1f;
		pos.y -= 0.1f;
		
		GameObject obj = (GameObject)Instantiate (bombPrefab,pos, Quaternion.identity);
		if(GameMain.sound){
			obj.GetComponent<AudioSource>().enabled = true;
		}
	}

	private void CreateGameOverBomb2(){
		Vector3 pos = gameObject.transform.position;
		pos.x += 0.1f;
		pos.y += 0.2f;
		
		GameObject obj = (GameObject)Instantiate (bombPrefab,pos, Quaternion.identity);
		if(GameMain.sound){
			obj.GetComponent<AudioSource>().enabled = true;
		}
	}

	private void CreateGameOverBomb3(){
		Vector3 pos = gameObject.transform.position;
		pos.x -= 0.3f;
		pos.y -= 0.1f;
		
		GameObject obj = (GameObject)Instantiate (bombPrefab,pos, Quaternion.identity);
		if(GameMain.sound){
			obj.GetComponent<AudioSource>().enabled = true;
		}
	}

	private void FadeoutEnemyObject(){
		// Fades to 0.01 over 0.5 s; the object itself lasts until DestroyObject.
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		alpha.from = 1f;
		alpha.to = 0.01f;
		alpha.duration = 0.5f;
		alpha.ignoreTimeScale = false;
	}

	private void DestroyObject(){
		Destroy(gameObject);
	}

	private void UpdateLabel()
	{
		// Shows current over maximum, for example "35 / 120".
		hpLabel.text = nowTairyoku + " / " + data.getTairyoku();
	}
}
