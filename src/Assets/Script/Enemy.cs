/*
 * Loads the current stage's enemy list from the SQLite database while gameMode is INIT. In battle
 * it releases the loaded entries in list order once their show time has passed GameMain.gameTime.
 * Spawning halts at the first boss entry. When toubatsuSu reaches every entry but one and the
 * stage has a boss, the mode switches to BOSS_ENT, the BGM changes and bossObj takes the last
 * entry. nowShowNo is a static cursor into data that both Update and GetNextEnemyData advance.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	
	public GameObject zakoPrefab;
	
	// スライダー
	public UISprite	toubatsuGauge;
	public UILabel	toubatsuLabel;
	
	/// <summary>
	/// Defeat count, compared with data.Count to start the boss and to clear the stage; updLabelFlg
	/// asks Update to redraw the gauge.
	/// </summary>
	public static int 		toubatsuSu;
	public static Hashtable toubatsuType = new Hashtable();
	public static bool updLabelFlg   = false;
	
	// ステージ情報
	private SqliteDatabase db = new SqliteDatabase();
	
	// 敵情報
	private static ArrayList data = null;
	private static int nowShowNo  = 0;
	
	// ボスオブジェクト
	public GameObject bossObj;
	
	// ボスフラグ
	private bool bossEntFlg       = false;
	
	// ボスの有無
	private bool bossFlg;

	public AudioSource bgm1;
	public AudioSource bgm2;
	
	// Use this for initialization
	void Start () {
		nowShowNo      = 0;
		toubatsuSu     = 0;
		updLabelFlg    = false;
		bossEntFlg     = false;
		bossFlg = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!Application.loadedLevelName.Equals("GameScene"))	return;
		// 敵のを追加する前にデータ読み込み
		if(GameMain.gameMode==Constants.GAME_MODE.INIT){
	
			// This reload runs on every frame while the mode stays INIT, and each run replaces
			// data with a fresh list.
			nowShowNo   = 0;
			toubatsuSu  = 0;
			updLabelFlg = false;
			bossEntFlg  = false;
			
			// ボスの有無を調査
			getStageInfo();
		
			data = new ArrayList();
			getStageDetail();
		}
		
		if(GameMain.gameMode == Constants.GAME_MODE.INIT || GameMain.gameMode == Constants.GAME_MODE.START || GameMain.gameMode == Constants.GAME_MODE.HOWTO){
			return;
		}
		
		// 読み込んだ敵をタイミングを見て登場
		while(nowShowNo<data.Count){
			
			Enemy_Data ed = (Enemy_Data)data[nowShowNo];
			
			// ボスデータならば終了
			if(ed.getBossFlg()){
				// The boss entry is never spawned here; the loop halts at it, and also at the
				// first entry that is not yet due.
				break;
			}else if(ed.getShowTime() <= GameMain.gameTime){
				Vector3 df = new Vector3(Constants.enemyStartPosX, ed.getStartY(), 0);
				GameObject obj = (GameObject)Instantiate(zakoPrefab, df, Quaternion.identity);
				Enemy_Obj euObj = obj.GetComponent<Enemy_Obj>();
				euObj.data = ed;
			}else{
				break;
			}
			
			// 次回データ番号繰り上げ
			nowShowNo++;
		}
		
		// data.Count - 1 is every entry but the boss: e.g. 9 rows mean the boss starts after 8
		// defeats.
		if(bossFlg && !bossEntFlg && toubatsuSu == (data.Count - 1)){
			GameMain.gameMode = Constants.GAME_MODE.BOSS_ENT;
			if(GameMain.sound){
				bgm1.Stop();
				bgm2.Play();
			}
		}
		
		// ラベル表示が必要な時に変更
		if(updLabelFlg){
			// ラベルを変更
			UpdateToubatsuRitsu();
			updLabelFlg = false;
		}
		
		//ボスの登場
		if(GameMain.gameMode == Constants.GAME_MODE.BOSS_ENT && !bossEntFlg){
			bossObj.SetActive(true);
			Enemy_Obj euObj 	  = bossObj.GetComponent<Enemy_Obj>();
			euObj.data 			  = (Enemy_Data)data[data.Count-1];
			euObj.CreateEnemy(); 	// 敵ゲームオブジェクト生成
			// Moves the cursor past the boss entry so the spawn loop has nothing left.
			nowShowNo++;
			bossEntFlg 			  = true;
		}
	}
	
	public static Enemy_Data GetNextEnemyData(){
		
		Enemy_Data ed = null;
		
		if(data.Count > 0 && data.Count > nowShowNo){
			ed = (Enemy_Data)data[nowShowNo];
			// A boss entry yields null and leaves the cursor on it.
			if(ed.getBossFlg()){
				ed = null;
				if(toubatsuSu == (data.Count - 1)){
					GameMain.gameMode = Constants.GAME_MODE.BOSS_ENT;
				}
			}else{
				nowShowNo++;
			}
		}
		
		// Once every entry, the boss included, is defeated, the stage is clear.
		if(toubatsuSu == data.Count){
			GameMain.gameMode = Constants.GAME_MODE.CLEAR;
		}
		
		return ed;
	}
	
	public static void CheckClear(){
		if(toubatsuSu == data.Count)
			GameMain.gameMode = Constants.GAME_MODE.CLEAR;
	}
	
	private void UpdateToubatsuRitsu(){

		int allNum = data.Count;
		if(bossFlg) allNum--;
		
		// The boss is left out of the total and the ratio is capped at 1: 6 of 8 gives 75%.
		float ritsu = (float)toubatsuSu / allNum;
		if(ritsu > 1.0f) ritsu = 1.0f;
		string label  = Constants.TOUBATSU_LABEL_TEXT + Mathf.FloorToInt(ritsu * 100.0f) + "%";
		
		toubatsuLabel.text 	 = label;
		toubatsuGauge.fillAmount = ritsu;
	}
	
	
	/** ステージ情報取得
	 */
	private void getStageInfo(){
		// データベース接続開始
		db.Open(Constants.dbFilePath);
		
		string sqlStr = " select * from stage_info where stageNo = " + SaveData.stageNo + ";";
		DataTable resultDataTable = db.ExecuteQuery(sqlStr);
		
		// A bossNo of -1 in the first row means the stage has no boss.
		if(int.Parse(resultDataTable[0]["bossNo"].ToString()) == -1){
			// ボス無し
			bossFlg = false;
		}else{
			// ボス有り
			bossFlg = true;
		}
		db.Close();
	}
	
	
	/** ステージ敵情報取得  
	 */
	private void getStageDetail(){
		
		db.Open(Constants.dbFilePath);
		
		string sqlStr = " select A.showNo, A.enemyNo, B.enemyNm, B.imgNm, B.point, B.attack, "
					  + " B.hp, B.speed, B.shotSpeed, B.shotKankaku, B.shotNum, A.showSecond, A.startY, A.bossFlg, B.datenFlg, B.smashFlg, B.hadouWaitTime "
					  + " from stage_detail A "
					  + " left join enemy_info B "
					  + "   on A.enemyNo = B.enemyNo "
					  + " where stageNo = " + SaveData.stageNo + ";";
		
		DataTable resultDataTable = db.ExecuteQuery(sqlStr);
		
		for(int i=0; i < resultDataTable.Rows.Count; i++){
			Enemy_Data ed = new Enemy_Data();
			// The image name is wrapped as "b-" + imgNm + "-", startY is shifted down by 50, and a
			// null hadouWaitTime becomes 0.
			ed.Create(
					int.Parse(resultDataTable[i]["showNo"].ToString()),int.Parse(resultDataTable[i]["enemyNo"].ToString()), resultDataTable[i]["enemyNm"].ToString(), "b-" + resultDataTable[i]["imgNm"].ToString() + "-",
					int.Parse(resultDataTable[i]["point"].ToString()), int.Parse(resultDataTable[i]["attack"].ToString()), int.Parse(resultDataTable[i]["hp"].ToString()), int.Parse(resultDataTable[i]["speed"].ToString()),
					int.Parse(resultDataTable[i]["shotSpeed"].ToString()), int.Parse(resultDataTable[i]["shotKankaku"].ToString()), int.Parse(resultDataTable[i]["shotNum"].ToString()), float.Parse(resultDataTable[i]["showSecond"].ToString()), 
					float.Parse(resultDataTable[i]["startY"].ToString()) - 50.0f,  int.Parse(resultDataTable[i]["bossFlg"].ToString()), int.Parse(resultDataTable[i]["datenFlg"].ToString()),  int.Parse(resultDataTable[i]["smashFlg"].ToString()),
					resultDataTable[i]["hadouWaitTime"] == null ? 0 : int.Parse(resultDataTable[i]["hadouWaitTime"].ToString())
			);
			
			data.Add(ed);
		}
		
		db.Close();
	}
	
}
