/*
 * Drives the ship status screen: UpdateShipStatus takes a ShipData_Kichi and fills the labels,
 * sprites and buttons. Owned ships get current stats, next-level stats and upgrade costs; unowned
 * ships get base stats and a build price. The four LevelUp methods and Kenzou check the coin
 * balance from player_info, write the new balance and the changed levels to SQLite, patch the
 * cached ShipData_Kichi and call UpdateShipStatus again before opening a result window. Lookups
 * report through the shared save* fields rather than return values, so each SelectStatusInfo or
 * SelectShipInfo result must be read before the next call overwrites it.
 */
using UnityEngine;
using System;
using System.Data;

public class ShipStatus : MonoBehaviour {
	
	// 船名
	public UILabel lblShipName;
	// 必要コイン
	public UILabel lblNeedCoin;
	// 船画像
	public UISprite spShipImg;
	// コインオブジェクト
	public GameObject spCoin;
	// 次へボタン押下時コライダー非表示制御用
	public GameObject pnlWindowCollider;
	// コイン不足ウィンドウ
	public GameObject coinBusokuWindow;
	// 強化完了ウィンドウ
	public GameObject kyokaFinWindow;
	
	// ステータスレベル　火力LV
	public UILabel lblKaryokuLv;
	// ステータスレベル　耐久LV
	public UILabel lblTairyokuLv;
	// ステータスレベル　速力LV
	public UILabel lblSokuryokuLv;
	// ステータスレベル　射速LV
	public UILabel lblShasokuLv;
	
	// ステータス　火力
	public UILabel lblKaryokuSt;
	// ステータス　耐久
	public UILabel lblTairyokuSt;
	// ステータス　速力
	public UILabel lblSokuryokuSt;
	// ステータス　射速
	public UILabel lblShasokuSt;
	
	// 強化必要コイン　火力
	public UILabel lblKaryokuCoin;
	// 強化必要コイン　耐久
	public UILabel lblTairyokuCoin;
	// 強化必要コイン　速力
	public UILabel lblSokuryokuCoin;
	// 強化必要コイン　射速
	public UILabel lblShasokuCoin;
	
	// 強化必要スパーク画像　火力
	public GameObject spKaryokuCoin;
	// 強化必要スパーク画像　耐久
	public GameObject spTairyokuCoin;
	// 強化必要スパーク画像　速力
	public GameObject spSokuryokuCoin;
	// 強化必要スパーク画像　射速
	public GameObject spShasokuCoin;
	
	// 出撃指令書ボタン
	public GameObject btShutsugeki;
	// 建造ボタン
	public GameObject btKenzou;

	// 火力強化ボタン
	public GameObject btKaryokuKyoka;
	// 耐久強化ボタン
	public GameObject btTairyokuKyoka;
	// 速力強化ボタン
	public GameObject btSokuryokuKyoka;
	// 射速強化ボタン
	public GameObject btShasokuKyoka;
	
	// BGM
	public AudioSource bgm;
	// 強化完了音
	public AudioSource successSE;
	// クリック音
	public AudioSource clickSE;
	
	// 火力保存域
	private int saveKaryoku;
	// 耐久保存域
	private int saveTairyoku;
	// 速力保存域
	private int saveSokuryoku;
	// 射速保存域
	private int saveShasoku;
	// ステータス保存域
	private int saveStatus;
	// 必要コイン保存域
	private int saveNeedCoin;
	// 船情報保存域
	private ShipData_Kichi saveShipData;
	
	// データベースインスタンス
	private	SqliteDatabase db = new SqliteDatabase();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// 船のステータスを更新する.
	/// </summary>
	public void UpdateShipStatus(object data) {
		// 船情報保存
		saveShipData = (ShipData_Kichi)data;
		// 保有するかどうかを判定
		if (saveShipData.getAttackLv() > 0) {
			// 保有している場合
			lblShipName.text = saveShipData.getShipNm().ToString();
			// Owned ships have no build price, so the price label is cleared and the coin icon is
			// hidden below.
			lblNeedCoin.text = string.Empty;
			// 船画像をカラーで表示する.
			spShipImg.spriteName = "m-" + saveShipData.getImgNm();
			spCoin.SetActive(false);
			
			// ステータスレベル
			// 火力
			if (saveShipData.getAttackLv() == Constants.MAX_STATUS_LEVEL) {
				// A level equal to Constants.MAX_STATUS_LEVEL shows the fixed max label instead of
				// a number; any other level prints as "LV" followed by the number.
				lblKaryokuLv.text = "LV 最大";
			} else {
				lblKaryokuLv.text = "LV" + saveShipData.getAttackLv().ToString();
			}
			// 耐久
			if (saveShipData.getHpLv() == Constants.MAX_STATUS_LEVEL) {
				lblTairyokuLv.text = "LV 最大";
			} else {
				lblTairyokuLv.text = "LV" + saveShipData.getHpLv().ToString();
			}
			// 速力
			if (saveShipData.getSpeedLv() == Constants.MAX_STATUS_LEVEL) {
				lblSokuryokuLv.text = "LV 最大";
			} else {
				lblSokuryokuLv.text = "LV" + saveShipData.getSpeedLv().ToString();
			}
			// 射速
			if (saveShipData.getShotSpeedLv() == Constants.MAX_STATUS_LEVEL) {
				lblShasokuLv.text = "LV 最大";
			} else {
				lblShasokuLv.text = "LV" + saveShipData.getShotSpeedLv().ToString();
			}
			
			// ステータス
			// 火力
			SelectStatusInfo(saveShipData.getShipNo(), 1, saveShipData.getAttackLv() + 1);
			// SelectStatusInfo was asked for the row one level above the current one, and a
			// positive saveStatus means that row exists. Example: attack 100 at level 3 with a
			// level-4 row of status 120 and needPoint 50 shows "100→120", cost 50 and the upgrade
			// button. With no row, saveStatus stays -1, only the current value shows and the
			// button is hidden.
			if (saveStatus > 0) {
				lblKaryokuSt.text = saveShipData.getAttack() + "→" + saveStatus;
				lblKaryokuCoin.text = saveNeedCoin.ToString();
				spKaryokuCoin.SetActive(true);
				btKaryokuKyoka.SetActive(true);
			} else {
				lblKaryokuSt.text = saveShipData.getAttack().ToString();
				lblKaryokuCoin.text = string.Empty;
				spKaryokuCoin.SetActive(false);
				btKaryokuKyoka.SetActive(false);
			}
			// 耐久
			SelectStatusInfo(saveShipData.getShipNo(), 2, saveShipData.getHpLv() + 1);
			// The previous query's results are overwritten here, which is why each status block
			// reads saveStatus and saveNeedCoin right after its own SelectStatusInfo call.
			if (saveStatus > 0) {
				lblTairyokuSt.text = saveShipData.getHp() + "→" + saveStatus;
				spTairyokuCoin.SetActive(true);
				lblTairyokuCoin.text = saveNeedCoin.ToString();
				btTairyokuKyoka.SetActive(true);
			} else {
				lblTairyokuSt.text = saveShipData.getHp().ToString();
				lblTairyokuCoin.text = string.Empty;
				spTairyokuCoin.SetActive(false);
				btTairyokuKyoka.SetActive(false);
			}
			// 速力
			SelectStatusInfo(saveShipData.getShipNo(), 3, saveShipData.getSpeedLv() + 1);
			if (saveStatus > 0) {
				lblSokuryokuSt.text = saveShipData.getSpeed() + "→" + saveStatus;
				lblSokuryokuCoin.text = saveNeedCoin.ToString();
				spSokuryokuCoin.SetActive(true);
				btSokuryokuKyoka.SetActive(true);
			} else {
				lblSokuryokuSt.text = saveShipData.getSpeed().ToString();
				lblSokuryokuCoin.text = string.Empty;
				spSokuryokuCoin.SetActive(false);
				btSokuryokuKyoka.SetActive(false);
			}
			// 射速
			SelectStatusInfo(saveShipData.getShipNo(), 4, saveShipData.getShotSpeedLv() + 1);
			if (saveStatus > 0) {
				lblShasokuSt.text = saveShipData.getShotSpeed() + "→" + saveStatus;
				lblShasokuCoin.text = saveNeedCoin.ToString();
				spShasokuCoin.SetActive(true);
				btShasokuKyoka.SetActive(true);
			} else {
				lblShasokuSt.text = saveShipData.getShotSpeed().ToString();
				lblShasokuCoin.text = string.Empty;
				spShasokuCoin.SetActive(false);
				btShasokuKyoka.SetActive(false);
			}
			
			// An owned ship gets the sortie button in place of the build button.
			btShutsugeki.SetActive(true);
			btKenzou.SetActive(false);
		} else {
			// 保有していない場合
			lblShipName.text = "？？？？？";
			// Unowned ships show the build price from getNeedPoint and a grey sprite, with the
			// name hidden behind placeholder marks.
			lblNeedCoin.text = saveShipData.getNeedPoint().ToString();
			// 船画像をグレーで表示する.
			spShipImg.spriteName = "n-" + saveShipData.getImgNm();
			spCoin.SetActive(true);
			
			// 初期値のステータスを取得し、コイン不足時などの表示用とする.
			lblKaryokuLv.text = "LV" + 1;
			lblTairyokuLv.text = "LV" + 1;
			lblSokuryokuLv.text = "LV" + 1;
			lblShasokuLv.text = "LV" + 1;
			
			// Base stats come from ship_info into the save fields; if no row matches, those fields
			// keep whatever an earlier call left in them.
			SelectShipInfo(saveShipData.getShipNo());
			lblKaryokuSt.text = saveKaryoku.ToString();
			lblTairyokuSt.text = saveTairyoku.ToString();
			lblSokuryokuSt.text = saveSokuryoku.ToString();
			lblShasokuSt.text = saveShasoku.ToString();
			
			// Nothing can be upgraded before the ship is built, so every cost label and coin icon
			// is cleared, and further down all four upgrade buttons are hidden.
			lblKaryokuCoin.text = string.Empty;
			lblTairyokuCoin.text = string.Empty;
			lblSokuryokuCoin.text = string.Empty;
			lblShasokuCoin.text = string.Empty;
			spKaryokuCoin.SetActive(false);
			spTairyokuCoin.SetActive(false);
			spSokuryokuCoin.SetActive(false);
			spShasokuCoin.SetActive(false);
			
			btShutsugeki.SetActive(false);
			btKenzou.SetActive(true);
			
			btKaryokuKyoka.SetActive(false);
			btTairyokuKyoka.SetActive(false);
			btSokuryokuKyoka.SetActive(false);
			btShasokuKyoka.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// 火力を強化する.
	/// </summary>
	private void LevelUpKaryoku() {
		// The query is repeated at click time because the shared fields still hold the shot speed
		// (type 4) result from the last UpdateShipStatus pass, not the attack cost.
		SelectStatusInfo(saveShipData.getShipNo(), 1, saveShipData.getAttackLv() + 1);
		
		int	playerPoint = SelectPlayerInfo();
		// 必要コインのチェック
		if (playerPoint >= saveNeedCoin) {
			// 必要コインをコイン残高から引く
			KichiMain.updateCoinFlg = true;
			// The new absolute balance is written, not a delta. Example: 500 coins and a cost of
			// 50 store 450.
			UpdatePlayerInfo(playerPoint - saveNeedCoin);

			// 「火力の強化が完了した」ということを登録
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 1, saveShipData.getAttackLv() + 1, saveStatus);
	
			// 各情報の取得を行うため飛ばしている可能性があるので、ステータス情報を更新しておく.
			if (saveStatus > 0) {
				// The cached ship object is patched to match the row just written, so the
				// re-display below shows the new level and value and looks up the following
				// level's cost without rereading owner_ship_info.
				saveShipData.setAttackLv(saveShipData.getAttackLv() + 1);
				saveShipData.setAttack(saveStatus);
			}
			
			// 船情報の再表示
			UpdateShipStatus(saveShipData);
			// 「火力が強化されました」というメッセージウィンドウを表示する
			OpenKyokaFinishWindow();
		} else {
			// 「コイン不足です」というメッセージウィンドウを表示する
			OpenCoinBusokuWindow();
		}
		
		// The "sound" preference defaults to 1, so the click sound plays unless another value has
		// been stored; this runs on both the success path and the coin-shortage path.
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// 耐久を強化する.
	/// </summary>
	private void LevelUpTairyoku() {
		// Same flow as LevelUpKaryoku, for status type 2 and the hp level and value.
		SelectStatusInfo(saveShipData.getShipNo(), 2, saveShipData.getHpLv() + 1);
		
		int playerPoint = SelectPlayerInfo();
		// 必要コインのチェック
		if (playerPoint >= saveNeedCoin) {
			KichiMain.updateCoinFlg = true;
			// 必要コインをコイン残高から引く
			UpdatePlayerInfo(playerPoint - saveNeedCoin);
			
			// 「耐久の強化が完了した」ということを登録
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 2, saveShipData.getHpLv() + 1, saveStatus);
	
			// 各情報の取得を行うため飛ばしている可能性があるので、ステータス情報を更新しておく.
			if (saveStatus > 0) {
				saveShipData.setHpLv(saveShipData.getHpLv() + 1);
				saveShipData.setHp(saveStatus);
			}
			
			// 船情報の再表示
			UpdateShipStatus(saveShipData);
			// 「耐久が強化されました」というメッセージウィンドウを表示する
			OpenKyokaFinishWindow();
		} else {
			// 「コイン不足です」というメッセージウィンドウを表示する
			OpenCoinBusokuWindow();
		}
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}

	/// <summary>
	/// 速力を強化する.
	/// </summary>
	private void LevelUpSokuryoku() {
		// Same flow, for status type 3 and the speed level and value.
		SelectStatusInfo(saveShipData.getShipNo(), 3, saveShipData.getSpeedLv() + 1);
		
		int playerPoint = SelectPlayerInfo();
		// 必要コインのチェック
		if (playerPoint >= saveNeedCoin) {
			KichiMain.updateCoinFlg = true;
			// 必要コインをコイン残高から引く
			UpdatePlayerInfo(playerPoint - saveNeedCoin);
			
			// 「速力の強化が完了した」ということを登録
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 3, saveShipData.getSpeedLv() + 1, saveStatus);
	
			// 各情報の取得を行うため飛ばしている可能性があるので、ステータス情報を更新しておく.
			if (saveStatus > 0) {
				saveShipData.setSpeedLv(saveShipData.getSpeedLv() + 1);
				saveShipData.setSpeed(saveStatus);
			}
			
			// 船情報の再表示
			UpdateShipStatus(saveShipData);
			// 「速力が強化されました」というメッセージウィンドウを表示する
			OpenKyokaFinishWindow();
		} else {
			// 「コイン不足です」というメッセージウィンドウを表示する
			OpenCoinBusokuWindow();
		}
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}

	/// <summary>
	/// 射速を強化する.
	/// </summary>
	private void LevelUpShasoku() {
		// Same flow, for status type 4 and the shot speed level and value.
		SelectStatusInfo(saveShipData.getShipNo(), 4, saveShipData.getShotSpeedLv() + 1);
		
		int playerPoint = SelectPlayerInfo();
		// 必要コインのチェック
		if (playerPoint >= saveNeedCoin) {
			KichiMain.updateCoinFlg = true;
			// 必要コインをコイン残高から引く
			UpdatePlayerInfo(playerPoint - saveNeedCoin);
			
			// 「射速の強化が完了した」ということを登録
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 4, saveShipData.getShotSpeedLv() + 1, saveStatus);
	
			// 各情報の取得を行うため飛ばしている可能性があるので、ステータス情報を更新しておく.
			if (saveStatus > 0) {
				saveShipData.setShotSpeedLv(saveShipData.getShotSpeedLv() + 1);
				saveShipData.setShotSpeed(saveStatus);
			}
			
			// 船情報の再表示
			UpdateShipStatus(saveShipData);
			// 「射速が強化されました」というメッセージウィンドウを表示する
			OpenKyokaFinishWindow();
		} else {
			// 「コイン不足です」というメッセージウィンドウを表示する
			OpenCoinBusokuWindow();
		}
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// 船を建造する.
	/// </summary>
	private void Kenzou() {
		// Building costs the ship's getNeedPoint price rather than a sutatus_level row, and that
		// price is compared against the balance read fresh from player_info.
		int playerPoint = SelectPlayerInfo();
		// 必要コインのチェック
		if (playerPoint >= saveShipData.getNeedPoint()) {
			KichiMain.updateCoinFlg = true;
			// 必要コインをコイン残高から引く
			UpdatePlayerInfo(playerPoint - saveShipData.getNeedPoint());
			
			// 「建造が完了した」ということを初期ステータスのレベル1で登録
			SelectShipInfo(saveShipData.getShipNo());
			// Each of the four status types gets its own update of this ship's owner_ship_info
			// row, at level 1 with the base value that SelectShipInfo loaded just above.
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 1, 1, saveKaryoku);
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 2, 1, saveTairyoku);
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 3, 1, saveSokuryoku);
			UpdateOwnerShipStatus(saveShipData.getShipNo(), 4, 1, saveShasoku);
			// Attack level 1 is what switches the re-display to the owned view, since
			// UpdateShipStatus decides ownership by getAttackLv() > 0.
			saveShipData.setAttackLv(1);
			saveShipData.setAttack(saveKaryoku);
			saveShipData.setHpLv(1);
			saveShipData.setHp(saveTairyoku);
			saveShipData.setSpeedLv(1);
			saveShipData.setSpeed(saveSokuryoku);
			saveShipData.setShotSpeedLv(1);
			saveShipData.setShotSpeed(saveShasoku);
			
			// 船情報の再表示
			UpdateShipStatus(saveShipData);
			// 「建造されました」というメッセージウィンドウを表示する
			OpenKyokaFinishWindow();
		} else {
			// 「コイン不足です」というメッセージウィンドウを表示する
			OpenCoinBusokuWindow();
		}
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SEを再生する.
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// コイン不足ウィンドウ制御
	/// </summary>
	private void OpenCoinBusokuWindow() {
		// The collider panel is raised together with the window and lowered again in
		// CloseCoinBusokuWindow, so the two stay paired.
		pnlWindowCollider.SetActive(true);
		coinBusokuWindow.SetActive(true);
		Animation animation = coinBusokuWindow.GetComponent<Animation>();
		animation.Play();
	}
	
	/// <summary>
	/// コイン不足ウィンドウを閉じる.
	/// </summary>
	private void CloseCoinBusokuWindow() {
		pnlWindowCollider.SetActive(false);
		coinBusokuWindow.SetActive(false);
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// クリック音
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// 強化完了ウィンドウ制御.
	/// </summary>
	private void OpenKyokaFinishWindow() {
		// This window is used for both upgrades and builds; the success sound and the music
		// ducking happen only when the sound preference is on.
		pnlWindowCollider.SetActive(true);
		kyokaFinWindow.SetActive(true);
		Animation animation = kyokaFinWindow.GetComponent<Animation>();
		animation.Play();
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// SE再生
		if (soundFlg) {
			// 強化成功SE
			successSE.PlayOneShot(successSE.clip);
			// BGMの音量調整
			bgm.volume = 0.3f;
			// BGM is ducked to 0.3 while the success sound plays and is restored by
			// ChangeVolume_Nomal after Constants.SUCCESS_SE_TIME. The IsInvoking check keeps a
			// second quick success from scheduling another restore, so the first timer alone
			// brings the volume back.
			if (!(IsInvoking ("ChangeVolume_Nomal"))) {
				Invoke ("ChangeVolume_Nomal", Constants.SUCCESS_SE_TIME);
			}
		}
	}
	
	/// <summary>
	/// 強化完了ウィンドウを閉じる.
	/// </summary>
	private void CloseKyokaFinishWindow() {
		pnlWindowCollider.SetActive(false);
		kyokaFinWindow.SetActive(false);
		
		bool soundFlg = PlayerPrefs.GetInt ("sound", 1) == 1 ? true : false;
		// クリック音
		if (soundFlg) {
			clickSE.PlayOneShot(clickSE.clip);
		}
	}
	
	/// <summary>
	/// 音量をもとに戻す.
	/// </summary>
	private void ChangeVolume_Nomal() {
		// Restores the BGM level after the duck to 0.3 set in OpenKyokaFinishWindow.
		bgm.volume = 0.5f;
	}
	
	
	/// <summary>
	/// 船の初期情報を取得する.
	/// </summary>
	/// <param name='shipNo'>
	/// 船番号.
	/// </param>
	private void SelectShipInfo(int shipNo) {

		// Each lookup and update in this class opens the database around its own statement and
		// closes it afterwards, so no connection is kept between calls.
		db.Open(Constants.dbFilePath);
		
		string sql = string.Empty 
			+ " select baseAttack, baseHp, baseSpeed, baseShotSpeed "
			+ "   from ship_info " 
			+ "  where shipNo = " + shipNo 
			+ ";";
		
		DataTable dt = db.ExecuteQuery(sql);
		
		// 船情報を取得する.
		if (dt.Rows.Count > 0)
		{
			// 火力を取得
			saveKaryoku = int.Parse(dt[0]["baseAttack"].ToString());
			// 耐久を取得
			saveTairyoku = int.Parse(dt[0]["baseHp"].ToString());
			// 速力を取得
			saveSokuryoku = int.Parse(dt[0]["baseSpeed"].ToString());
			// 射速を取得
			saveShasoku = int.Parse(dt[0]["baseShotSpeed"].ToString());
		}
		
		db.Close();
	}
	
	
	/// <summary>
	/// ステータスの強化に必要な情報を取得する.
	/// </summary>
	/// <param name='shipNo'>
	/// 船番号.
	/// </param>
	/// <param name='statusType'>
	/// ステータスの種別.
	/// </param>
	/// <param name='level'>
	/// レベル.
	/// </param>
	private void SelectStatusInfo(int shipNo, int statusType, int level) {
		
		// 保存域の初期化
		saveStatus = -1;
		// Both fields start at -1, so a missing row reads as "no next level"; UpdateShipStatus
		// treats any saveStatus of 0 or below that way.
		saveNeedCoin = -1;
		
		db.Open(Constants.dbFilePath);
		
		string sql = string.Empty 
			+ " select status, needPoint "
			+ "   from sutatus_level " 
			+ "  where shipNo = " + shipNo
			+ "    and  statusType = " + statusType
			+ "    and  level = " + level
			+ ";";
		
		// Only the first matching row is used if several exist for the same ship, type and level.
		DataTable dt = db.ExecuteQuery(sql);
		
		// 強化ステータスに関する情報をDBから取得する
		if (dt.Rows.Count > 0)
		{
			// ステータス取得
			saveStatus = int.Parse(dt[0]["status"].ToString());
			// 必要コイン取得
			saveNeedCoin = int.Parse(dt[0]["needPoint"].ToString());
		}
		
		db.Close();
	}
	
	/// <summary>
	/// プレイヤの所持コインを取得する.
	/// </summary>
	private	int SelectPlayerInfo() {
		
		// 保存域
		int	playerPoint = 0;
		
		db.Open(Constants.dbFilePath);

		string sql = string.Empty 
			+ " select point "
			+ "   from player_info "
			+ ";";
		
		DataTable dt = db.ExecuteQuery(sql);
		
		// 金貨枚数を取得する
		if (dt.Rows.Count > 0)
		{
			// 所持金貨枚数
			playerPoint = int.Parse(dt[0]["point"].ToString());
		}
		
		db.Close();
		
		// The balance comes from the first player_info row; an empty table gives 0.
		return	playerPoint;
	}
	
	/// <summary>
	/// 所有船のステータスを更新する.
	/// </summary>
	/// <param name='shipNo'>
	/// 船番号.
	/// </param>
	/// <param name='statusType'>
	/// ステータスの種別.
	/// </param>
	/// <param name='level'>
	/// レベル.
	/// </param>
	/// <param name='status'>
	/// ステータス.
	/// </param>
	private void UpdateOwnerShipStatus(int shipNo, int statusType, int level, int status) {
		  
		// Status types 1 to 4 choose which level/value column pair is set: attack, hp, speed or
		// shot speed.
		string sql	=	" update owner_ship_info ";
						
		sql	= sql + " set ";
		// 種別によってSQL組み変え
		if (statusType == 1) {
			sql = sql + " attackLv = " + level + ",  attack = " + status + " ";
		}
		if (statusType == 2) {
			sql = sql + " hpLv = " + level + ",  hp = " + status + " ";
		}
		if (statusType == 3) {
			sql = sql + " speedLv = " + level + ",  speed = " + status + " ";
		}
		if (statusType == 4) {
			sql = sql + " shotSpeedLv = " + level + ",  shotSpeed = " + status + " ";
		}
		sql = sql + " where shipNo = " + shipNo + "; ";
		
		// On failure the connection is closed if it is still open, and the exception is rethrown
		// to the caller unchanged.
		try {
 			db.Open(Constants.dbFilePath);
			db.ExecuteNonQuery( sql );
			db.Close();
        } catch ( Exception) {
			if (db.IsConnectionOpen) {
 				db.Close();
			}
			throw;
		}
	}
	
	/// <summary>
	/// プレイヤ情報のポイントを更新する.
	/// </summary>
	private	void UpdatePlayerInfo(int updCoin) {
		  
		string sql = " update player_info ";
		
		sql	= sql + " set ";
		// There is no where clause, so the value is written to every row of player_info; it is the
		// full new balance computed by the caller.
		sql = sql + " point = " + updCoin + ";";
		
		try {
 			db.Open(Constants.dbFilePath);
			db.ExecuteNonQuery( sql );
			db.Close();
        } catch ( Exception) {
			if (db.IsConnectionOpen) {
 				db.Close();
			}
			throw;
		}
	}
}
