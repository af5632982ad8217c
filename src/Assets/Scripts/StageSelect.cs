/*
 * Drives the stage select screen. Update loads all stages from stage_info, joined to enemy_info
 * for boss images, into stageList, then picks the starting stage and refreshes the label. Left and
 * right clicks move selectStageNo between 1 and maxShowStageNo, the first uncleared stage.
 * UpdateLabel shows the stage name and the boss sprite, and hides the arrow at either end.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Data;

public class StageSelect : MonoBehaviour {
	
	// 右ボタン
	public GameObject btRight;
	// 左ボタン
	public GameObject btLeft;
	// ボスエリア
	public GameObject spBoss;
	// 任務情報エリア
	public UILabel lblStageNm;
	// クリック音
	public AudioSource clickSE;
	
	// ステージ情報リスト
	private ArrayList	stageList;
	
	// 選択中のステージNo
	public	int	selectStageNo;
	
	// 最終挑戦可能ステージNo
	private int maxShowStageNo;
	
	// データベースインスタンス
	private	SqliteDatabase db = new SqliteDatabase();
	
	// Use this for initialization
	void Start () {
		stageList = new ArrayList();
		
		selectStageNo = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Loading is retried every frame while the list is empty, so an empty stage_info table
		// means the query runs on each frame.
		if (stageList.Count <= 0) {
			SelectStageInfo();
			if (stageList.Count > 0) {
				InitSelectStageNo();
				UpdateLabel();
			}
		}
	}
	
	/// <summary>
	/// ラベル情報を更新する.
	/// </summary>
	private void UpdateLabel() {
		if (stageList == null) {
			return;
		}
		// selectStageNo is 1-based and used as a list index, so it relies on stage numbers
		// matching list order; rows are ordered by stageNo.
		StageData stage = (StageData)stageList[selectStageNo - 1];
		
		lblStageNm.text = stage.getStageNm();
		
		
		// The boss sprite appears only for a stage that has a boss (bossNo not -1) and is already
		// cleared.
		if (stage.getBossNo() == -1) {
			spBoss.SetActive(false);
		} else {
			if (stage.getClearFlg()) {
				spBoss.SetActive(true);
				UISprite spShipImg = spBoss.GetComponent<UISprite>();
				spShipImg.spriteName = "m-" + stage.getBossImgNm();
			} else {
				spBoss.SetActive(false);
			}

		}
		
		if (selectStageNo == 1) {
			btLeft.SetActive(false);
		} else {
			btLeft.SetActive(true);
		}
		
		if (selectStageNo == maxShowStageNo) {
			btRight.SetActive(false);
		} else {
			btRight.SetActive(true);
		}
	}
	
	/// <summary>
	/// ｢←｣ボタンクリック時の処理.
	/// </summary>
	private void ClickLeft() {

		selectStageNo--;
		// 1ステージより前には戻らない
		if (selectStageNo < 1) {
			selectStageNo = 1;
		}

		// ラベル更新
		UpdateLabel();

		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// ｢→｣ボタンクリック時の処理.
	/// </summary>
	private void ClickRight() {
		
		selectStageNo++;
		// 挑戦可能なステージまで
		if (selectStageNo > maxShowStageNo) {
			selectStageNo = maxShowStageNo;
		}
		
		// ラベル更新
		UpdateLabel();

		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// ステージ情報を取得する.
	/// </summary>
	private	void SelectStageInfo() {

		db.Open(Constants.dbFilePath);
		
		// The left join keeps stages that have no matching enemy row.
		string sql	=	" select A.stageNo, A.stageNm, A.stageType, A.needShiki, A.bossNo, B.imgNm, A.clearFlg "
						+ "   from stage_info A "
						+ "     left join enemy_info B on A.bossNo = B.enemyNo "
		 				+ " order by stageNo;";
		
		DataTable dt = db.ExecuteQuery(sql);
		
		// ステージ情報を取得する
		for ( int i = 0; dt.Rows.Count > i; i++) {

			// Null column values are given defaults: stageType 0, needShiki 1, bossNo -1 and a
			// null image name. clearFlg is parsed directly and counts as cleared only when it
			// equals 1.
			StageData stage = new StageData();
			
			// ステージ情報の作成
			stage.Create ( 
				// ステージNo
				int.Parse(dt[i]["stageNo"].ToString()), 
				// ステージ名
				dt[i]["stageNm"].ToString(), 
				// ステージ種別
				dt[i]["stageType"] != null ? int.Parse(dt[i]["stageType"].ToString()) : 0, 
				// 必要指令書
				dt[i]["needShiki"] != null ? int.Parse(dt[i]["needShiki"].ToString()) : 1, 
				// ボスNo
				dt[i]["bossNo"] != null ? int.Parse(dt[i]["bossNo"].ToString()) : -1, 
				// ボス艦画像名
				dt[i]["imgNm"] != null ? dt[i]["imgNm"].ToString() : null,
				// クリアフラグ
				int.Parse(dt[i]["clearFlg"].ToString()) == 1 ? true : false) ;
			
			// ステージデータリストに保持
			stageList.Add(stage);
		}
		
		db.Close();
	}
	
	/// <summary>
	/// 選択するステージNoを初期化する.
	/// </summary>
	private void InitSelectStageNo() {
		
		// 初期表示ステージNoを求めていない場合
		if (maxShowStageNo <= 0) {
			
			// 最大ステージNo
			maxShowStageNo = Constants.MAX_STAGE_NO;
			// 選択中ステージNo
			selectStageNo = maxShowStageNo;
			
			// maxShowStageNo becomes the number of the first uncleared stage in order, or
			// Constants.MAX_STAGE_NO if all are cleared. Example: stages 1 and 2 cleared and 3 not
			// gives 3, and the screen opens on stage 3.
			for(int i=0; i<stageList.Count; i++) {
				StageData stage = (StageData)stageList[i];
				if (!stage.getClearFlg()) {
					// 初期選択中ステージNo
					maxShowStageNo = stage.getStageNo();
					// 選択中ステージNo
					selectStageNo = maxShowStageNo;
					break;
				}
			}
		} else {
			// Once the value is computed, later calls just reselect the furthest open stage.
			selectStageNo = maxShowStageNo;
		}
	}
}
